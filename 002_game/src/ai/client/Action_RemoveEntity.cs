/*
 * Lua-callable command that marks a dynamic entity for disposal and leaves static entities alone.
 * For a client bullet it also stores the reported server position, which becomes the bullet's
 * smoothing target.
 */
using game.manager;
using game.physic;
using game.ui;
using pure.lua;
using pure.physic;
using pure.stateMachine.interfaces;
using UnityEngine;
using XLua;

namespace game.ai.client {
    [LuaCallCSharp]
    [GCOptimize]
    [LuaNameSpace]
    public struct Action_RemoveEntity {
        public long id;
        public long frame; //服务器收到的时间

        public Vector3 position; //如果entity是一个bullet, 信使传过来的时候顺便记录了server端此时的位置; 如果没有子弹, 则这个值无效且为0向量

        public void Execute() {
            IEntity en = EntityManager.Find<IEntity>(id);
            if (en == null) {
                return;
            }

            // Static entities are never disposed by this command.
            if (en is StaticEntityBase) {
                return;
            }

            en.MarkWillDispose();
            if (en is ClientBullet bullet && position != Vector3.zero)
                bullet.serverPos = position;
        }
    }
}
