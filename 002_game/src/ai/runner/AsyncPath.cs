/*
 * Runs a navmesh path search on a worker thread and lets the caller poll for the result. The
 * AsyncPath struct rents a pooled Handler the first time finder is read. Find captures the start,
 * radius and loop budget from the entity and hands find_now to ThreadSystem.Run. The caller then
 * polls isDone, reads error and path, and disposes the struct so the handler goes back to the
 * pool. Exclusions from SetExcluds are read by the worker when it runs, so they belong before
 * Find.
 */
using System;
using game.physic;
using game.mono.mono;
using pure.physic;
using pure.utils.memory;
using System.Collections.Generic;
using UnityEngine;
using pure.stateMachine.interfaces;
using game.ai.entity;
using pure.utils.task;
using pure.utils.debug;
using pure.refactor.serialize;

namespace game.ai.runner
{
    
    public partial struct AsyncPath: IDisposable
    {
        /// <summary>
        /// Stays null until finder is first read, so an AsyncPath that is never used rents nothing.
        /// </summary>
        AsyncPath.Handler _handler;
        internal AsyncPath.Handler finder
        {
            get
            {
                // The first read rents a handler from the shared pool, and later reads on the same
                // value return that handler.
                return (_handler ?? (_handler = Handler.pool.Get()));
            }
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reached through a using block or
        /// an IDisposable cast.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_handler != null)
            {
                // Handler.Back clears the handler's path, flags, excludes and positions before it
                // goes back to the pool.
                Handler.Back(_handler);
            }
            // Clearing the field makes a second Dispose do nothing, so the handler cannot be
            // released twice.
            _handler = null;
        }
        
        internal partial class Handler{
            internal static ObjectPool<Handler> pool = new ObjectPool<Handler>();
            /// <summary>
            /// _id, _radius and _loopAdd are left as they are, because Find and findpath overwrite
            /// them on the next use.
            /// </summary>
            internal static void Back(Handler f)
            {
                f._destiny = Vector3.zero;
                f._start = Vector3.zero;
                f._excludes = null;
                f.path = null;
                f.error = false;
                f.isDone = false;
                pool.Release(f);
            }
            /// <summary>
            /// Used only to tag the error line written by Log.
            /// </summary>
            long _id;
            
            Vector3 _start;
            Vector3 _destiny;
            float _radius;
            /// <summary>
            /// Taken from the entity's data and passed through to PathFindContext.loopAdd.
            /// </summary>
            int _loopAdd;
            /// <summary>
            /// Switchers whose triangles are left out of the search. A null list means nothing is
            /// excluded.
            /// </summary>
            IList<NavSwitcher_Dll> _excludes;


            internal NavCppPath[] path { get; private set; }
            internal bool error { get; private set; }
            internal bool isDone { get; private set; }

            /// <summary>
            /// Returns the same handler so that the caller can keep it and poll isDone.
            /// </summary>
            internal Handler Find(IModelEntity entity, Vector3 dst)
            {
                _id = entity.id;
                _loopAdd = entity.data.pathFindLoopAdd;
                findpath(entity.navScene, entity.position, dst, entity.radius);
                return this;
            }

            /// <summary>
            /// Keeps the list by reference, without copying it.
            /// </summary>
            internal Handler SetExcluds(IList<NavSwitcher_Dll> excludes)
            {
                _excludes = excludes;
                return this;
            }

            private void findpath(IPhysicScene sc, Vector3 s, Vector3 e, float r)
            {
                _start = s;
                _destiny = e;
                _radius = r;
                // With no scene the handler finishes at once with an error, so the first poll
                // already sees isDone.
                if (sc == null)
                {
                    error = true;
                    isDone = true;
                    return;
                }
                // Resets the flags before scheduling, so a pooled handler never reports the result
                // of its previous search.
                error = false;
                isDone = false;
                ThreadSystem.Run(find_now, sc);
            }

            /// <summary>
            /// Runs on a worker thread: searches from _start to _destiny with the triangles of the
            /// exclude switchers left out, then publishes path and error before isDone.
            /// </summary>
            private unsafe void find_now(IPhysicScene sc)
            {
                var ctx = new PathFindContext
                {
                    source = _start,
                    destiny = _destiny,
                    radius = _radius,
                    loopAdd = _loopAdd
                };
                // The first pass only sums triangle counts so the stack buffer can be sized
                // exactly. For example, switchers with 3 and 5 triangles give 8 ints, which is 32
                // bytes. Null entries are skipped in both passes.
                var count = 0;
                var excludes = _excludes;
                if (excludes != null)
                {
                    for (int i = 0; i < excludes.Count; i++)
                    {
                        if (!ReferenceEquals(excludes[i], null)) count += excludes[i].triangles.Length;
                    }
                }
                // The buffer lives on the worker's stack only for the FindPath call below. With no
                // excluded triangles, a default writer is passed.
                int* buf = stackalloc int[count > 0 ? count : 1];
                var writer = count > 0 ? new UnsafeByteWriter((byte*)buf, count * sizeof(int)) : default(UnsafeByteWriter);
                if (count > 0)
                {
                    for (int i = 0; i < excludes.Count; i++)
                    {
                        if (ReferenceEquals(excludes[i], null)) continue;
                        var tris = excludes[i].triangles;
                        for (int j = 0; j < tris.Length; j++) writer.WriteInt(tris[j]);
                    }
                }
                NavCppPath[] found;
                var result = sc.FindPath(ctx, writer, out found);
                path = found;
                // Any result without the PathFlag bit counts as a failed search, whatever other
                // bits it carries.
                error = (result & PathFoundResult.PathFlag) == 0;
                isDone = true;
            }

            internal void Log()
            {
                GlobalLogger.Error($"entity[{_id}] Async PathFinding Error : {_start} => {_destiny}");
            }
        }
    }
}
