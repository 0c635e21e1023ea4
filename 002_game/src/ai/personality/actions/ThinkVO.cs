/*
 * Bundles the inputs for one think step: the acting entity, the pending messages, the current
 * server time and a debug switch. As a struct it is copied when passed by value, but the messages
 * list it points to stays shared.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.ai.personality.message;

namespace game.ai.personality.actions
{
    public struct ThinkVO
    {
        /// <summary>
        ///     当前的环境实体
        /// </summary>
        public IModelEntity self;

        /// <summary>
        ///     消息列表
        /// </summary>
        public IList<MessageEvent> messages;

        /// <summary>
        ///     服务器时间
        /// </summary>
        public double now;

        public bool debug;
    }
}
