/*
 * Gives isometric components a deferred redraw. SetDirty starts at most one coroutine, which waits
 * a frame and then calls the overridable Draw, so repeated marks in a frame share one draw.
 * DrawNow cancels any pending coroutine and draws at once. Exceptions from Draw are logged instead
 * of thrown, and the handle is cleared either way so the next SetDirty can schedule again.
 */
using System;
using System.Collections;
using pure.lua;
using pure.utils.debug;
using UnityEngine;

namespace game.mono.isometric
{
    public abstract class IsoBase : MonoBehaviour
    {
        Coroutine _delay;

        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
            // Stopping the coroutine here drops a pending draw, so the handle is cleared as well;
            // otherwise SetDirty would never schedule again.
            StopAllCoroutines();
            _delay = null;
        }

        protected virtual void OnDestroy()
        {
        }

        protected void SetDirty()
        {
            if(!isActiveAndEnabled) return;
            if (_delay == null)
            {
                _delay = StartCoroutine(internal_draw());
            }
        }

        IEnumerator internal_draw()
        {
            yield return null;
            try
            {
                Draw();
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
            }
            finally
            {
                _delay = null;
            }
        }

        public void DrawNow()
        {
            if (_delay != null) StopCoroutine(_delay);
            _delay = null;
            try
            {
                Draw();
            }
            catch (Exception ex)
            {
                GlobalLogger.Error(ex);
            }
            finally
            {
                _delay = null;
                }

        }

        protected virtual void Draw()
        {
        }
    }
}
