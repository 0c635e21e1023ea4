/*
 * Base for messages. Notify returns whether the message was taken for delivery.
 */
namespace game.ai.personality.message {
    public abstract class MessageEvent {
        public enum Status {
            Idle,
            Accept,
            Deny
        }

        public abstract bool Notify();
    }
}
