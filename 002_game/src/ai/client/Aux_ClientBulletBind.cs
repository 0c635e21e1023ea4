/*
 * Keeps a client bullet on a bone of a target entity. Each tick moves the bullet to the bone slot
 * and, depending on orient, copies the bone's yaw or its full rotation. When info converts to
 * false the auxiliary detaches itself, and a missing target just skips that tick.
 */
using game.ai.entity;
using game.manager;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using UnityEngine;

namespace game.ai.client {
    /// <summary>
    /// bind to bullet
    /// </summary>
    public class Aux_ClientBulletBind : IAuxInternalTick {
        private ClientBullet _bullet;

        public Action_BulletBind info;

        public void SetEntity(IEntity entity) {
            _bullet = entity as ClientBullet;
        }

        public void Enter() {
        }

        public void Exit() {
        }

        public void Tick(double now) {
            if (!info) {
                _bullet.Detach<Aux_ClientBulletBind>(this);
                return;
            }

            var en = EntityManager.Find<IModelEntity>(info.target);
            if (en == null) {
                return;
            }

            var slot = en.boneCollection.GetSlot(info.bone);
            _bullet.MoveTo(slot.position);
            var rotate = slot.rotate;
            // orient 1 copies only the yaw, 2 copies the whole rotation, and any other value
            // leaves the bullet's rotation alone.
            if (info.orient == 1) {
                _bullet.orientation = rotate.eulerAngles.y;
            }
            else if (info.orient == 2) {
                _bullet.rotate = rotate;
            }
        }
    }
}
