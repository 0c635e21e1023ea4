namespace game.mediator
{
    /// <summary>
    /// Names of panel layers. Each string must match a canvas name exactly.
    /// </summary>
    public static class CanvasType
    {

        /// <summary>
        /// 场景Label
        /// </summary>
        public const string SCENE_LABLE = "Label";
        /// <summary>
        /// Scene layer for floating text, next to the label and bubble layers.
        /// </summary>
        public const string SCENE_FLOATTEXT = "FloatText";
        
        /// <summary>
        /// Scene layer for bubbles.
        /// </summary>
        public const string SCENE_BUBBLE = "Bubble";
        /// <summary>
        ///     底部模块
        /// </summary>
        public const string PANEL_BOTTOM = "Bottom";

        /// <summary>
        ///     基本模块
        /// </summary>
        public const string PANEL_BASE = "Base";

        /// <summary>
        ///     自由空间
        /// </summary>
        public const string PANEL_FREE = "Free";

        /// <summary>
        ///     覆盖模块
        /// </summary>
        public const string PANEL_COVER = "Cover";

        /// <summary>
        ///     最顶层模块
        /// </summary>
        public const string PANEL_TOP = "Top";

        /// <summary>
        ///     交互模块
        /// </summary>
        public const string PANEL_MISC = "Misc";
    }
}
