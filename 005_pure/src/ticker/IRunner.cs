/*
 * A ticker with enter, exit, pause and resume steps and a Done flag.
 */
using pure.utils.events;
using pure.utils.events.simple;
using pure.behavior;

namespace pure.ticker
{    
    public interface IRunner : ITicker
    {
        void Enter();

        void Exit();

        void Pause();

        void Resume();

        bool Done { get; }
    }
}
