/*
 * Reports the entity's transform and animation changes to the server while the client holds
 * authority. Enter seeds the last-sent pose and registers this as the entity's sender. Each tick
 * sends the pose when the position changed or the yaw moved by more than 0.1, then sends animation
 * changes. Set lets Action_Transform overwrite the last-sent pose.
 */
using game.ai.entity;
using game.lua;
using game.physic;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.client {
    public class Aux_ServerInfoSender : IAuxInternalTick {
        private IModelEntity _entity;
        private Vector3 _position;
        private float _orient;
        private AnimCollection.Collection _anims = new AnimCollection.Collection();

        void IAuxiliary.SetEntity(IEntity entity) {
            _entity = (IModelEntity)entity;
        }

        void IAuxiliary.Enter() {
            _position = _entity.position;
            _orient = _entity.orientation;
            _entity.operation.sender = this;
        }

        void IAuxiliary.Exit() {
        }

        void ITicker.Tick(double now) {
            OperateAuthority authority = _entity.operation.GetAuthority(_entity);
            if (authority == OperateAuthority.Server)
                return;
            send_position();
            send_animation();
        }

        public void Set(Vector3 p, float o) {
            _position = p;
            _orient = o;
        }

        private void send_position() {
            var dativ = false;
            if (_entity.position != _position) {
                dativ = true;
                _position = _entity.position;
            }

            // For example, yaw going from 90 to 90.05 is not sent, while 90.2 is sent and becomes
            // the new baseline.
            if (Mathf.Abs(_entity.orientation - _orient) > .1f) {
                _orient = _entity.orientation;
                dativ = true;
            }

            if (dativ) {
                // Position and yaw are always sent together, tagged with the current lockFrame.
                BridgeNotify.NotifyTransform(_position, _orient, _entity.operation.lockFrame);
            }
        }

        private void send_animation() {
            AnimCollection.Collection coll = _entity.animCollection.main;
            // The pooled list is returned when the using scope ends.
            using var scope = new RecycleListVO<Action_Animation>();
            var list = scope.list;
            // _anims persists across ticks and is given the current main collection. Update fills
            // the list, and an empty list means nothing is sent.
            _anims.Update(coll, list);
            if (list.Count == 0) return;
            long frame = _entity.operation.lockFrame;
            foreach (var v in list) {
                BridgeNotify.NotifyAnmiator(v, frame);
            }
        }
    }
}
