using pure.database.structure.tree;

namespace pure.behavior
{
    /// <summary>
    /// this node will be stop while his parent stop 
    /// helper for behavior tree
    /// </summary>
    public abstract class BehaviorDeco_NeverStop<T1, T2> : BehaviorTreeGroup<T1, T2> where T1 : class, IBehaviorInput where T2 : class, IBehaviorOutput
    {
        /// <summary>
        /// Marks the context non-idle so Update does not call OnStart again.
        /// </summary>
        protected override void OnStart(T1 input, T2 output)
        {
            GetContext<DefaultContext>(input).status = CompStatus.RUNING;
        }

        /// <summary>
        /// Never finishes on its own; it only ends when its parent stops it. Children are not
        /// updated here.
        /// </summary>
        protected override BehaviorStatus OnUpdate(T1 input, T2 output)
        {
            return BehaviorStatus.Running;
        }
    }
}
