using pure.ticker;

namespace pure.entity.interfaces
{
    /// <summary>
    /// An auxiliary that ticks on a global ticker it registers with itself, rather than through
    /// its entity (IAuxInternalTick).
    /// </summary>
    public interface IAuxGlobalTick : IAuxiliary, ITicker
    {
    }
}
