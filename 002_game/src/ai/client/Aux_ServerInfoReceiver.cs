/*
 * Takes server poses written by Action_Transform and applies them on each tick; Enter registers it
 * as the entity's receiver. Forced dump mode smooths toward the server pose, and forced hard mode
 * snaps to it. Without a forced mode, client authority copies the entity's own pose back into the
 * fields, and any other authority smooths toward the server pose.
 */
using game.ai.entity;
using game.manager;
using game.physic;
using pure.entity.interfaces;
using pure.physic;
using pure.stateMachine.interfaces;
using pure.ticker;
using UnityEngine;

namespace game.ai.client {
    public class Aux_ServerInfoReceiver : IAuxInternalTick {
        /// <summary>
        /// Values match the int mode sent by Action_Transform; other values fall through to the
        /// authority check.
        /// </summary>
        private enum mode_t {
            None = 0,
            ForceDump = 1,
            ForceHard = 2,
        }

        public bool isHost;
        public long frame;
        public Vector3 position;
        public float orientation;
        public int mode;

        private IModelEntity _entity;
        private Vector3 _velocity;

        void IAuxiliary.SetEntity(IEntity entity) {
            _entity = (IModelEntity) entity;
        }

        void IAuxiliary.Enter() {
            _entity.physicStatus = (PhysicStatus)0;
            _entity.operation.receiver = this;
        }

        void IAuxiliary.Exit() {
        }

        void ITicker.Tick(double now) {
            // Skips the tick while there is no usable server pose: a zero position, a non-positive
            // x or z, or a frame of zero or less.
            if (position == Vector3.zero) return;
            if (position.x <= 0 || position.z <= 0) return;
            if (frame <= 0) return;
            mode_t m = (mode_t) mode;
            // Mode is consumed here, so a forced update applies for one tick only.
            mode = 0;
            if (m == mode_t.ForceDump) {
                run_dump();
                return;
            }

            if (m == mode_t.ForceHard) {
                force_hard();
                return;
            }

            OperateAuthority authority = _entity.operation.GetAuthority(_entity);
            if (authority == OperateAuthority.Client) {
                run_client();
                return;
            }

            run_dump();
        }

        //玩家接受服务器空间锁驱动
        private void run_client() {
            orientation = _entity.orientation;
            position = _entity.position;
        }

        //当客户端异常时, 服务器强制更新客户端到目标位置
        private void force_hard() {
            _entity.orientation = orientation;
            _entity.MoveTo(position);
            if (_entity == SceneCenter.followTarget) {
                SceneCenter.camCtrl.MoveTo(position);
            }
        }

        //默认情况下, 服务器更新客户端玩家需要平滑的处理
        private void run_dump() {
            // Yaw is applied at once; only the position is smoothed.
            _entity.orientation = orientation;
            var origin = _entity.position;
            // Seconds between the last authority switch and now.
            var escape = System.Math.Abs(_entity.operation.lockTime - _entity.time.time);
            // For the host, a target within 1 unit during the first 0.3 seconds after a switch is
            // ignored. For example, 0.8 units away at 0.1 seconds stays put, while at 0.5 seconds
            // it smooths.
            if (isHost) {
                if (escape < 0.3f && (position - origin).magnitude < 1) {
                    return;
                }
            }

            var smooth = GameTicker.moveSmooth;
            var maxSpeed = GameTicker.moveMaxSpeed;
            // _velocity carries SmoothDamp state from tick to tick, so motion stays continuous
            // under GameTicker's smoothing time and speed cap.
            var next = Vector3.SmoothDamp(origin, position, ref _velocity, smooth, maxSpeed, Time.deltaTime);
            _entity.MoveTo(next);
        }
    }
}
