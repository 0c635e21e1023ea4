/*
 * Predicate over message events. Because T is contravariant, a filter written for a base event
 * type also works for its subtypes.
 */
namespace game.ai.personality.message
{
    public interface IMessageFilter<in T> where T : MessageEvent
    {
        /// <summary>
        ///     过滤一个消息
        /// </summary>
        bool Check(T val);
    }
}
