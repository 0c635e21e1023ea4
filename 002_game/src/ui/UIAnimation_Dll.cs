/*
 * Plays per-mode UI animation clips and lets a parent wait for listed child animators. Play first
 * runs process_self, which plays the clip set for the mode and holds for at least its duration. It
 * then runs process_child, which waits until each listed child reports no active mode, and finally
 * resets its state. _mode is the shared signal: it is set while this component's own step runs and
 * is read by parents in process_child.
 */
using System; 
using System.Collections;
using pure.refactor.attributes;
using pure.utils.animation;
using UnityEngine; 

namespace game.ui
{
    [Serializable]
    public class UIAnimUnit
    {
        public UIAnimation_Dll.Mode mode;

        public AnimationClip clip;

        /// <summary>
        /// Minimum time in unscaled seconds that process_self holds, even with no clip or a shorter
        /// clip.
        /// </summary>
        public float duration=0.5f;
    }

    public abstract class UIAnimation_Dll : MonoBehaviour
    {
        public enum Mode
        {
            Show,
            Hide,
            Pause,
            Resume,
            EnterScreen,
            ExistScreen,
            Nothing,
        }
        
        
        [Flags]
        public  enum Type
        {
            DetectChild =1,
            SelfAnim =2,
        
        }

        /// <summary>
        /// Flags choose which steps Play runs: SelfAnim enables process_self and DetectChild
        /// enables process_child.
        /// </summary>
        [EnumFlag] public Type type = Type.SelfAnim; 

        [SerializeField] public UIAnimUnit[] units = new UIAnimUnit[0];
       
        
        /// <summary>
        /// Mode currently playing, Nothing when idle; not serialized, so it always starts as
        /// Nothing.
        /// </summary>
        [NonSerialized]
        private Mode _mode = Mode.Nothing;

        [SerializeField] 
        private Animation _animation;

        [SerializeField] private UIAnimation_Dll[] _children;

        public bool Contains(Mode mode)
        {
            for (var a = 0; a < units.Length; a++)
            {
                if (units[a].mode == mode)
                    return true;
            }
            return false;
        }
        
        public IEnumerator Play(Mode mode)
        {
            _mode = Mode.Nothing;

            var e = process_self(mode);
            while (e.MoveNext())
                yield return null;

            e = process_child();
            while (e.MoveNext())
                yield return null;
            
            _mode = Mode.Nothing;
            stop_animation();
        }

        private IEnumerator process_self(Mode mode)
        {
            if ((type & Type.SelfAnim) == 0)
                yield break;
            
            if (!_animation)
                yield break;

            UIAnimUnit u ;
            if (!tryget_unit(mode,out u))
                yield break;
            
            // Example: a duration of 0.5 started at unscaled time 10 holds until after 10.5, even
            // if the clip ends at 10.2.
            float endTime = Time.unscaledTime+u.duration;
            
            
            _mode = mode;
            
            if (u.clip)
            {
                // The clip is forced to legacy and play-once so the Animation component can run
                // it, and it is added under its own name only if missing.
                u.clip.legacy = true;
                u.clip.wrapMode = WrapMode.Once;

                _animation.clip = u.clip;
                _animation.wrapMode = WrapMode.Once;
                
                if (!_animation.GetClip(u.clip.name))
                    _animation.AddClip(u.clip, u.clip.name);
                
                var e = _animation.PlayProcess(PlayMode.StopAll);
                while (e.MoveNext())
                    yield return null;
                
                // The component may be destroyed while playing; in that case the hold is skipped.
                if (!_animation)
                    yield break;
                
                // Snaps to the last frame and keeps it for one frame before clearing the clip, so
                // the end pose stays applied.
                _animation.SetNotmalizeTime(1);
                _animation.Sample();
                yield return null;
                _animation.clip = null;
            }

            while (Time.unscaledTime <= endTime)
            {
                yield return null;
            }
        }

        private IEnumerator process_child()
        {
            if ((type & Type.DetectChild) == 0)
                yield break;
            
            if (_children == null)
                yield break;

            for (var i= 0; i < _children.Length; i++)
            {
                var c = _children[i];
                // A self reference in the list is skipped so the component cannot wait on itself;
                // a child that is not inside its own process_self counts as done.
                if (c == this)
                {
                    continue;
                }

                while (c._mode != Mode.Nothing)
                {
                    yield return null;
                }
            }
        }

        private bool tryget_unit(Mode mode, out UIAnimUnit unit)
        {
            for (var a = 0; a < units.Length; a++)
            {
                if (units[a].mode == mode)
                {
                    unit = units[a];
                    return true;
                }
            }
            unit = null;
            return false;
        }

        /// <summary>
        /// Also called from OnDisable, so a disabled object keeps no clip playing and no mode set.
        /// </summary>
        private void stop_animation()
        {
            _mode = Mode.Nothing;

            if (_animation && _animation.clip)
            {
                _animation.Stop();
                _animation.clip = null;
            }
        }


        protected void OnDisable()
        {
            stop_animation();
        }
    }
}
