/*
 * Plays an animation when its panel reaches the show phase, then hides the panel. The Animation
 * comes from the mediator's own object, or from a named child when animation is set. If none is
 * found an error is logged, and a one-second delay takes the animation's place before the hide.
 */
using System.Collections;
using game.mediator.setting;

using pure.utils.animation;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;

namespace game.mediator.comp
{
    internal class MediatorComp_AnimationOnly : MediatorCompCore
    {
        readonly Animation _anim;

        internal MediatorComp_AnimationOnly(MediatorCore mediator, PanelSetting_AnimationOnly setting) : base(mediator, setting)
        {
            if (string.IsNullOrEmpty(setting.animation))
            {
                _anim = mediator.GetComponent<Animation>();               
            }
            else
            {
                var t = mediator.FindChild(setting.animation);
                _anim = t ? t.GetComponent<Animation>() : null;
            }
            if (!_anim)
            {
                GlobalLogger.Error(string.Format("{0} error : {1} has not animation {2}", this, mediator, setting.animation));
            }
        }

        public override void OnShow(object obj, object position, enums.ShowHidePhase phase)
        {
            if (phase != showPhase) return;
            CoroutineTask.StartCoroutine(_anim, play_animation(), LifeMode.LongLife);
        }

        IEnumerator play_animation()
        {
            // Steps the play or delay enumerator once per frame and hides the mediator when it
            // finishes.
            var e = _anim ? _anim.PlayProcess(PlayMode.StopAll) : CoroutineTask.Delay(1f);
            while (e.MoveNext()) yield return null;
            mediator.Hide();
        }
    }
}
