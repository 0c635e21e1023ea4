/*
 * Composite base whose Pause and Resume pass the call on to every child, in child order.
 */
namespace pure.behavior
{
    public abstract class BehaviorTreeGroup<T1, T2> : BehaviorTree<T1, T2> where T1 : class, IBehaviorInput where T2 : class, IBehaviorOutput
    {
        // ReSharper disable once VirtualMemberNeverOverridden.Global
        protected override void OnPause(T1 input, T2 output)
        {
            // Disabled children are included, since no enabled check is made.
            for (int i = 0; i < numChildren; i++)
            {
                GetChildAt(i).Pause(input, output);
            }
        }

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        protected override void OnResume(T1 input, T2 output)
        {
            for (int i = 0; i < numChildren; i++)
            {
                GetChildAt(i).Resume(input, output);
            }
        }
    }
}
