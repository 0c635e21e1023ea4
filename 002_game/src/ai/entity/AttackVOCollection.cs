/*
 * Holds one attack that is running (current) and at most one attack waiting to run (next), and
 * decides whether a new attack may take the waiting place. Add compares break priority through
 * canBreak, Force skips that check, and TryGet moves next into current. Some attacks wait for a
 * location to be picked: SetLocateAction stores the locate info and a Lua callback, and
 * SetLocationInfo writes the chosen position into next and marks it ready, or drops next when
 * aborting. Lock stops Add from queuing anything until TryGet, Unlock or Clear runs. Combo
 * timestamps are kept per int key and are never cleared.
 */
using System;
using XLua;
using game.ai.client;
using pure.database.structure;
using UnityEngine;
using game.ai.machine.vo;
using pure.entity.interfaces;
using pure.ticker;
using pure.stateMachine.interfaces;

namespace game.ai.entity {
    public class AttackVOCollection {
        HashMap<int, double> _prevcombotime = new HashMap<int, double>();
        Action_SkillLocate _info;
        LuaFunction _cb;

        public AttackVO current { get; private set; }

        public AttackVO next { get; private set; }

        public int breakFrame { get; private set; }

        public bool locked { get; private set; }

        public bool uilocating { get; set; }

        public bool aborting { get; set; }

        public bool stopCameraLock { get; set; }

        public void Add(AttackVO vo) {
            // While locked, incoming attacks are dropped and next stays empty, because Lock
            // already cleared it.
            if (locked) return;

            // A waiting attack that is not ready yet is discarded together with its locate info
            // and callback, so a newer request replaces an unfinished location pick.
            if (next != null && !next.ready) {
                kill_next();
            }

            // If nothing is running, or the running attack is not ready, the new attack becomes
            // next without any priority check.
            if (current == null || !current.ready)
                next = vo;
            else {
                        
                // 如果可以被打断
                var cv = vo.source.canBreak(current.source);
                if(cv > 0) {
                    next = vo;
                    // breakFrame goes up by one on each break and on each Force call.
                    breakFrame++;
                } else {
                    // An attack that cannot break current is queued only in combo mode. Even then
                    // it gives way to a waiting next that canBreak ranks above it (negative
                    // result). A result of 0 still replaces next.
                    if (vo.fireMode == FireMode.Combo) {
                        if (next != null && vo.source.canBreak(next.source) < 0) {
                            return;
                        }
                        next = vo;
                    }
                }
            }
            if (next != null) {
                // This runs for whatever next now holds, including an earlier next that was kept
                // because the new attack was not queued.
                next.Fetch(ref _info);
            }
        }

        public void Abort() {
            // Reports a finished pick at zero for the stored locate info. When aborting is set,
            // SetLocationInfo then discards next instead of marking it ready.
            SetLocationInfo(_info, Vector3.zero, true);
        }

        public void SetLocateAction(Action_SkillLocate a, LuaFunction cb) {
            // Without a valid locate action the callback is dropped, so no callback fires for it.
            if (!a)
                cb = null;
            _info = a;
            _cb = cb;
        }

        public void SetLocationInfo(Action_SkillLocate info, Vector3 pos, bool done) {
            if (aborting && done) pos = Vector3.zero;
            // Only the waiting attack with a matching skillId takes the position. The callback
            // below still fires when no attack matches.
            if (next != null && next.skillId == info.skillId) {
                next.position = pos;
                if (done && aborting) {
                    kill_next();
                    aborting = false;
                } else {
                    next.type = FireLocation.AssignPosition;
                    if (done) {
                        next.MarkReady();
                        aborting = false;
                    }
                }
            }
            // The callback fires once, on the done call, and is then cleared.
            if (done && _cb != null) {
                _cb.Action(info, pos);
                _cb = null;
            }
            if (done)
                _info.Clear();
        }

        public Action_SkillLocate GetLocationInfo() {
            return _info;
        }

        public void Force(AttackVO vo) {
            next = vo;
            breakFrame++;
        }

        void kill_next() {
            next = null;
            _info.Clear();
            _cb = null;
        }

        /// <summary>
        /// Promotes next even when next is null, so an empty queue also sets current to null and
        /// returns false. It also clears locked and the locate state.
        /// </summary>
        public bool TryGet(out AttackVO vo) {
            locked = false;
            var a = current;
            current = vo = next;
            kill_next();
            if (vo != null) {
                vo.prev = a;
            }
            return vo != null;
        }

        public void Lock() {
            locked = true;
            kill_next();
        }

        public void Unlock() {
            locked = false;
            stopCameraLock = false;
        }

        public void DeleteCurrent() {
            current = null;
            stopCameraLock = false;
        }

        /// <summary>
        /// Resets everything except breakFrame and the combo timestamps.
        /// </summary>
        public void Clear() {
            locked = false;
            current = null; ;
            aborting = false;
            kill_next();
            stopCameraLock = false;
        }

        public bool TryGetComboTime(int key, out double time) {
            return _prevcombotime.TryGet(key, out time);
        }

        public void SetComboTime(int key, double now) {
            _prevcombotime[key] = now;
        }
    }
}
