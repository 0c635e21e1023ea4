/*
 * Ticks every registered complex entity with the current time in list order; setting pause,
 * disposing or clearing the list stops the pass before the next entity.
 */
using System.Collections.Generic;
using pure.ticker;
using pure.stateMachine.interfaces;

namespace pure.stateMachine.core
{
    public class EntityTicker : UpdateList<IComplexEntity, double>
    {
        public bool pause { get; set; }

        protected override void OnExecute(IList<IComplexEntity> queue, double now)
        {
            for (int i = 0, count = queue.Count; i < count; i++)
            {
                if (pause || disposed || clearing)
                    break;
                if (queue[i] != null)
                    queue[i].Tick(now);
            }
        }
    }
}
