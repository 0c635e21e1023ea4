/*
 * Contracts for behaviour-tree runs: a context with a CompStatus that can be reset and stopped, a
 * runner that ticks and names its source, and an input supplying time, time scale, work data and
 * mode.
 */
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.timeScale;

namespace pure.behavior
{    
    public interface IBTContext
    {
        CompStatus status { get; set; }
        void Reset();
        void Stop();
    }

    public interface IBTRunner : IRunner, ITicker {
        int runnerId { get; }
        int sourceId { get; }
        string sourceKey { get; }
    }

    public interface IBehaviorInput {
        double now { get; }
        TimeScale GetTimeScale();
        BtWorkData workData { get; }
        ProcessMode mode { get; }
    }
}
