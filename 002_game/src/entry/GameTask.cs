/*
 * Runs game startup work as nested coroutine tasks. A GameTask exposes progress, error, errmsg and
 * isDone, which subclasses set while their Start enumerator runs. GameTask_Parallel steps all its
 * children each frame and ends on the first error or when all have finished. GameTask_Sequence
 * runs its children one after another and stops at the first one that reports an error, copying
 * the error and errmsg up to the parent.
 */
using System.Collections;

using UnityEngine;

using game.central;

namespace game.entry {
    internal abstract class GameTask {
        /// <summary>
        /// Used by GameTask_Parallel to hold the child's running enumerator. Null marks a child
        /// that has finished.
        /// </summary>
        internal IEnumerator proc;
        internal bool debug;
        protected GameEntity entity {
            // Always the global AppCenter.entity, not a value held by the task.
            get { return AppCenter.entity; }
        }
        protected internal float progress {
            get; protected set;
        }
        protected internal bool error {
            get; protected set;
        }
        protected internal string errmsg {
            get; protected set;
        }
        protected internal bool isDone {
            get; protected set;
        }
        internal abstract IEnumerator Start();
    }

    internal class GameTask_Parallel : GameTask {
        internal GameTask[] tasks;
        /// <summary>
        /// Every child's Start is called up front, then unfinished children are advanced once per
        /// frame. For example, with A yielding twice and B once, frame 2 finishes B and frame 3
        /// finishes A and sets isDone.
        /// </summary>
        internal override IEnumerator Start() {
            foreach(var t in tasks) {
                t.proc = t.Start();
            }
            while(true) {
                var done = true;
                foreach(var t in tasks) {
                    if(t.proc != null) {
                        if(t.proc.MoveNext()) {
                            done = false;
                        } else {
                            t.proc = null;
                        }
                    }
                    // The error check runs even for finished children. A child reporting an error
                    // ends the group at once, and the remaining children are not advanced.
                    if(t.error) {
                        isDone = true;
                        error = true;
                        errmsg = t.errmsg;
                        yield break;
                    }
                }
                if(done) {
                    break;
                }
                yield return null;
            }
            isDone = true;
        }
    }

    internal class GameTask_Sequence : GameTask {
        internal GameTask[] tasks;

        internal override IEnumerator Start() {
            foreach(var t in tasks) {
                if(debug) {
                    UnityEngine.Debug.Log($"{t} start");
                }
                var e = t.Start();
                while(e.MoveNext()) {
                    yield return null;
                }
                if(debug) {
                    UnityEngine.Debug.Log($"{t} stop");
                }
                // A failing child stops the sequence, and the tasks after it are never started.
                if(t.error) {
                    error = true;
                    errmsg = t.errmsg;
                    yield break;
                }
            }
        }
    }
}
