using pure.ticker;

namespace pure.entity.interfaces
{
    /// <summary>
    /// An auxiliary ticked by its entity: ComplexEntity calls Tick on each of its auxiliaries
    /// that is one (compare IAuxGlobalTick, which registers with a global ticker itself).
    /// </summary>
    public interface IAuxInternalTick : IAuxiliary, ITicker
    {
    }
}
