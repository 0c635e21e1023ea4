/*
 * Decorator that draws one random value on start and succeeds or fails by comparing it with the
 * value field using method. The outcome is fixed in the context at start, so later updates repeat
 * it until the node is reset.
 */
using pure.database.structure.tree;
using pure.utils.enumeration;
using pure.utils.mathTools;

namespace pure.behavior
{
    /// <summary>
    /// only success if random result is satisfied with compare method, otherwise failure
    /// </summary>
    public abstract class BehaviorDeco_Random<T1, T2> : BehaviorTree<T1, T2> where T1 : class, IBehaviorInput where T2 : class, IBehaviorOutput
    {
        public ValueCompareType method;
        public float value;

        protected abstract float GetRandom(T1 input);

        protected override void OnStart(T1 input, T2 output)
        {
            var value = GetRandom(input);
            var context = GetContext<DefaultContext>(input);
            // The drawn value is the left operand and the field value the right one.
            context.status = value.Compare(this.value, method) ? CompStatus.COMPLETE : CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(T1 input, T2 output)
        {
            var context = GetContext<DefaultContext>(input);
            return context.status != CompStatus.COMPLETE ? BehaviorStatus.Failure : BehaviorStatus.Success;
        }
    }
}
