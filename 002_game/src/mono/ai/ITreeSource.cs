/*
 * Generic getter that returns a controller of the TreeCore subtype the caller chooses.
 */
using pure.database.structure.tree;

namespace game.mono.ai
{
    /// <summary>
    ///     AI决策树读取源
    /// </summary>
    public interface ITreeSource
    {
        T GetControl<T>() where T : TreeCore;
    }
}
