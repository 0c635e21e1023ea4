/*
 * Lua-callable command that carries a server pose for an entity. It writes the pose into the
 * entity's receiver auxiliary, which applies it on its next tick; entities without a receiver
 * ignore it.
 */
using game.ai.entity;
using game.manager;
using pure.lua;
using pure.utils.debug;
using UnityEngine;
using XLua;

namespace game.ai.client
{
    [LuaCallCSharp]
    [GCOptimize]
    [LuaNameSpace]
    public struct Action_Transform
    {
        public long id;

        public long frame; //服务器收到的时间

        public Vector3 position;

        public Vector3 rotate;

        public int mode;

        public override string ToString()
        {
            return $"AT(id,{id}, frame: {frame}, pos: {position}, rot: {rotate})";
        }

        public void Execute()
        {
            var en = EntityManager.Find<IModelEntity>(id);
            if (en == null)
            {
                GlobalLogger.Warn($"Entity {id} lost");
                return;
            }

            var receiver = en.operation.receiver;
            if (receiver == null) return;
            receiver.position = position;
            // Only the yaw component of the rotation is used.
            receiver.orientation = rotate.y;
            receiver.frame = frame;
            receiver.mode = mode;
            // A non-zero mode is a forced update. The sender's last reported pose is reset to the
            // same values, so the sender does not report this move back as a client change.
            if (mode != 0)
            {
                var sender = en.operation.sender;
                sender?.Set(position, rotate.y);
            }
        }
    }
}
