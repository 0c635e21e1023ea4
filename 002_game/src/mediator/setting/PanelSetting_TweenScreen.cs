/*
 * Setting that creates a MediatorComp_TweenScreen, carrying a clicker name, a group key and a
 * begin flag.
 */
using game.mediator.comp;
using pure.ui;
using game.mediator.interfaces;

namespace game.mediator.setting
{
    /// <summary>
    /// 允许 显示/隐藏 同时执行的动画
    /// </summary>
    public class PanelSetting_TweenScreen : PanelCompCore
    {
        public override IMediatorComponent Create(MediatorCore mediator)
        {
            return new MediatorComp_TweenScreen(mediator, this);
        }
        public string clicker;
        public string groupKey;
        public bool begin;
    }
}
