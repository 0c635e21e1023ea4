/*
 * Base for components that batch changes. Invalidate records which InvalidateType flags are dirty
 * and schedules a single coroutine that calls the subclass's Draw one frame later, after which
 * every flag is cleared. DrawNow does the same draw at once and cancels the pending one. A guard
 * flag catches deferred invalidations made while Draw is running: they are logged instead of being
 * scheduled.
 */
using System.Collections;
using pure.utils.debug;
using pure.utils.task;
using UnityEngine;

namespace game.mono.mono
{
    public abstract class InvalidatableMono : MonoBehaviour
    {
        protected abstract void Draw();
        private InvalidateCache _invalidCache = new InvalidateCache(InvalidateType.All);
        /// <summary>
        /// The pending draw coroutine. While it is set, further invalidations only add flags to the
        /// same pass.
        /// </summary>
        private Coroutine _coroutine;
        /// <summary>
        /// True while Draw runs, whether Draw was called from do_draw or from DrawNow.
        /// </summary>
        private bool _validateUpdating;
        protected void Invalidate()
        {
            Invalidate(InvalidateType.All);
        }

        protected void Invalidate(bool callLater)
        {
            Invalidate(InvalidateType.All,callLater);
        }

        protected internal void Invalidate(InvalidateType property)
        {
            Invalidate(property, true);
        }

        protected void Invalidate(InvalidateType property, bool callLater)
        {
            // Inactive or disabled components ignore invalidation entirely, so nothing is
            // recorded.
            if (!isActiveAndEnabled)return;
            _invalidCache.Invalidate(property);
            if (callLater)
            {
                // A deferred Invalidate made during Draw keeps its flag but schedules nothing, and
                // because the cache is cleared after Draw, that flag is lost.
                if(_validateUpdating)
                {
                    GlobalLogger.Error(string.Format("{0}.Invalidate({1}) into dead loop", this, property));
                }
                else if (_coroutine == null)
                {
                    _coroutine = StartCoroutine(do_draw());
                }
            }
        }

        protected virtual void OnDisable()
        {
            // Deactivation stops the pending draw coroutine without running its finally block.
            _coroutine = null;
        }

        protected bool IsInvalidate(InvalidateType property)
        {
            return _invalidCache.IsInvalidate(property);
        }
        
        protected bool IsInvalidate(InvalidateType property,InvalidateType args)
        {
            return _invalidCache.IsInvalidate(property,args);
        }

	    private IEnumerator do_draw()
        {
            // Waiting one frame merges every Invalidate call made in the same frame into one Draw.
            yield return null;
            // The finally block clears every flag even when Draw throws, so a failing Draw is not
            // retried until something invalidates again.
            try
            {
                _validateUpdating = true;
                    Draw();
                yield break;
            }
            catch (System.Exception e)
            {
                GlobalLogger.Error(name+":"+e);
                yield break;
            }
            finally
            {
                _coroutine = null;
                _validateUpdating = false;
                Validate();
            }
        }

        protected void Validate()
        {
            _invalidCache.Clear();
        }

        /// <summary>
        /// Draws synchronously, but only while active and enabled, then cancels any scheduled draw
        /// and clears all flags. It is ignored when called from inside Draw.
        /// </summary>
        public void DrawNow()
        {
            if(_validateUpdating)return;
            try
            {
                _validateUpdating = true;
                if(isActiveAndEnabled)Draw();
            }
            finally
            {
                _validateUpdating = false;
                if (_coroutine != null)
                {
                    StopCoroutine(_coroutine);
                    _coroutine = null;
                }
                
                Validate();
            }
        }
    }
}
