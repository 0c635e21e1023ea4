/*
 * Plays a fixed list of animator parameter changes on a model entity, one at a time, holding each
 * for its own duration on the entity's clock. Enter creates the coroutine and each Tick advances
 * it by one step. After the last entry's time has passed, the queue clears the coroutine and
 * detaches itself from the entity.
 */
using System.Collections;
using game.ai.entity;
using game.ai.machine;
using game.ai.machine.vo;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using UnityEngine;

namespace game.ai.auxliliary {
    public class Aux_AnimQueue : IAuxInternalTick {
        private IModelEntity _entity;
        private readonly AnimVO[] _anims;
        private IEnumerator _process;

        public Aux_AnimQueue(AnimVO[] anims) {
            _anims = anims;
        }

        public void SetEntity(IEntity entity) {
            _entity = entity as IModelEntity;
        }

        public void Enter() {
            _process = process();
        }

        public void Tick(double now) {
            _process?.MoveNext();
        }

        /// <summary>
        /// For each AnimVO the parameter is applied and due is set to now plus the duration (now
        /// 5.0 and duration 0.4 give 5.4). The loop then yields once per tick until the entity
        /// clock reaches due, so a zero or negative duration moves on within the same tick.
        /// </summary>
        private IEnumerator process() {
            int len = _anims.Length;
            for (int i = 0; i < len; i++) {
                AnimVO vo = _anims[i];
                new AnimatorSetJob().Call(_entity, vo.name, (AnimatorControllerParameterType) vo.type, vo.value);
                var due = _entity.time.time + vo.duration;
                while (true) {
                    if (_entity.time.time >= due) break;
                    yield return null;
                }
            }

            _process = null;
            _entity.Detach(this);
        }

        public void Exit() {
        }
    }
}
