/*
 * Setting that builds an animation-only component. animation names the child holding the
 * Animation; left empty, the mediator's own object is used.
 */
using game.mediator.comp;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using game.mediator.interfaces;

namespace game.mediator.setting
{
    public class PanelSetting_AnimationOnly : PanelCompCore
    {
        public override IMediatorComponent Create(MediatorCore mediator)
        {
            return new MediatorComp_AnimationOnly(mediator, this);
        }
        public string animation;
    }
}
