using game.mediator.enums;
using game.mono.manager;

using pure.assetdb;

namespace game.mediator.setting
{
    public class PanelSetting_Panel : PanelTreeCore
    {
        /// <summary>
        /// True unless the type is Child or the parent is a container.
        /// </summary>
        public bool isMain
        {
            get
            {
                return mediatorType != MediatorType.Child && !(parent is PanelSetting_Container);
            }
        }
        /// <summary>
        /// mediator factory 创建mediator时使用的实现类名
        /// </summary>
        public string mediatorName;

        /// <summary>
        /// what kind of mediator
        /// </summary>
        public MediatorType mediatorType;

        /// <summary>
        /// 自动执行的事项
        /// </summary>
        public PanelAutomatic automatic;
        public string layer;
        /// <summary>
        /// what kind of scene world
        /// </summary>
        public SceneType sceneType;
        /// <summary>
        /// 生命周期
        /// </summary>
        public AssetLife lifeMode;
        /// <summary>
        /// 是否使用通过prefab获取新的go实例
        /// </summary>
        public bool extraPrefab;
        /// <summary>
        /// prefab asset路径
        /// </summary>
        public string prefab;
        public bool loadInstant;

        public bool prefabIsRoot;

        /// <summary>
        /// When set, the panel is skipped at parse time during PC debugging.
        /// </summary>
        public bool disableOnDebuging;
    }
}
