/*
 * Log unit that loads a skin prefab and places a pooled copy under the pool's RectTransform with
 * the message text. The copy is positioned over a referenced UI element or at a given point. It
 * goes back to the GameObject pool when its animation ends, or after a 5-second wait. Each
 * MoveNext advances one frame of this sequence, and Stop can cut it short at any frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using pure.ticker;
using pure.assetdb;
using pure.utils.animation;
using pure.utils.memory;
using pure.utils.mathTools;

namespace game.ui
{
    public class Log_Word : LogUnit
    {
        public string prefab;
        public object reference;
        public string content;

        /// <summary>
        /// Set by Stop or at the natural end; show_log checks it each frame so it can quit early.
        /// </summary>
        private bool _stoped;
        private GameObject _go;
		private IEnumerator _process;

        internal override void Start()
        {
            _process = show_log();
        }

        internal override void Stop()
        {
            if (_go)
            {
                GameObjectPool.Back(_go);
                _go = null;
            }
            _stoped = true;
        }

        internal override bool SameTo(LogUnit rhs)
        {
            var k = rhs as Log_Word;
            if (k == null) return false;
            // Reference is ignored, so the same text with the same skin counts as a duplicate even
            // when it is aimed at a different element.
            return k.prefab == prefab && k.content == content;
        }

        internal override bool MoveNext()
        {
            return _process != null && _process.MoveNext();
        }

        private IEnumerator show_log()
        {
            var l = new PrefabLoader();
            // Asset loading advances one frame per MoveNext. Stopping during the load ends the
            // sequence before any object is taken.
            var e = l.Load(prefab, AssetLife.RemoveImmediatorly);
            while (e.MoveNext())
            {
                if (_stoped) yield break;
                yield return null;
            }

            // A failed load ends the unit with nothing shown.
            if (!l.prefab) yield break;

            _go = GameObjectPool.Get(l.prefab, LifeMode.LongLife);
			// Passing false keeps the local layout values instead of the world position, so the
			// prefab's own layout applies inside the pool root.
			_go.transform.SetParent(pool.transform, false);
            var rt = _go.GetComponent<RectTransform>();

            // Only the first Text found gets the message; a skin without a Text is still shown.
            var text = _go.GetComponentInChildren<Text>();
            if (text) text.text = content;

            _go.SetActive(true);

            update_position(rt);

            var anim = _go.GetComponentInChildren<Animation>();
            // A skin with an Animation stays as long as the animation plays; a skin without one
            // stays for 5 seconds of unscaled time.
            e = anim ?
                anim.PlayProcess(PlayMode.StopAll)
                : wait_process(5);
            while (e.MoveNext())
            {
                if (_stoped)
                {
                    yield break;
                }
                yield return null;
            }

            // At the natural end the object goes back to the pool and _process is cleared, so
            // MoveNext returns false.
            GameObjectPool.Back(_go);
            _go = null;
            _stoped = true;
            _process = null;
        }

        private static IEnumerator wait_process(float duration)
        {
            // Uses unscaled time, so changing timeScale does not lengthen the wait.
            var start = Time.unscaledTime;
            while (true)
            {
                var now = Time.unscaledTime;
                if (now - start > duration)
                {
                    break;
                }
                yield return null;
            }
        }

        private void update_position(RectTransform target)
        {
            // A reference that resolves to a RectTransform wins, and a boxed Vector2 sets the
            // anchored position. Anything else centres at anchored (0,0), including an object that
            // has no RectTransform.
            var ele = object_to_rect(reference);
            if (ele)
            {
                // The centre is the average of the four world corners: corners (0,0), (0,10),
                // (20,10) and (20,0) give (10,5).
                var verts = VectorMath.verts;
                ele.GetWorldCorners(verts);
                var center = Vector3.zero;
                for (var i = 0; i < verts.Length; i++)
                {
                    center += verts[i];
                }
                center /= 4;

                target.position = center;
            }
            else if (reference is Vector2)
            {
                target.anchoredPosition = (Vector2)reference;
            }
            else
                target.anchoredPosition = Vector2.zero;
        }

        private static RectTransform object_to_rect(object obj)
        {
            while (true)
            {
                // A SelectableItemBase wraps a transform, so it is unwrapped and the loop checks
                // the result again; any other type yields null.
                if (obj is RectTransform) return (RectTransform)obj;
                if (obj is GameObject) return ((GameObject)obj).GetComponent<RectTransform>();
                if (obj is Component) return ((Component)obj).GetComponent<RectTransform>();
                if (obj is SelectableItemBase)
                {
                    obj = ((SelectableItemBase)obj).GetTransform();
                }
                else return null;
            }
        }
    }
}
