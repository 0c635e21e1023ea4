/*
 * String keys for panel cell node types, each prefixed 'panel:'. They cover root, cell, module,
 * four child container kinds, screen tweening, timing, auto close, opening to an object,
 * Lua-defined panels and culling. Lua sees the class as a namespace and through generated
 * bindings.
 */
using pure.lua;
using XLua;

namespace game.mediator.setting
{
    [LuaNameSpace]
    [LuaCallCSharp]
    public static class PanelCellType
    {
        public const string ROOT = "panel:root";
        /// <summary>
        /// PANEL's tail is 'cell', not 'panel', so search data by value rather than by name.
        /// </summary>
        public const string PANEL = "panel:cell";

        /// <summary>
        /// 类容器面板
        /// </summary>
        public const string MODULE = "panel:module";

        /// <summary>
        ///     自动子面板
        /// </summary>
        public const string CHILD_NORMAL = "panel:child_normal";
        /// <summary>
        /// The manual child key is the counterpart of CHILD_NORMAL; both follow the 'child_'
        /// snake_case tail pattern.
        /// </summary>
        public const string CHILD_MANUAL = "panel:child_manual";
        /// <summary>
        ///     标签 类型
        ///     注意：如想反向修改某个标签设置的类型
        ///     1：增加使能的reset
        ///     2：默认检查ter激活的切换
        /// </summary>
        public const string CHILD_SELECT = "panel:child_select";

        /// <summary>
        ///     面板叠压模式
        /// </summary>
        public const string CHILD_STACK = "panel:child_stack";

        /// <summary>
        ///     屏幕动画部分
        /// </summary>
        public const string TWEEN_SCREEN = "panel:tween_screen";
        /// <summary>
        /// These keys also use snake_case tails, such as 'animation_only' and 'open_to_object',
        /// unlike the camelCase scene keys.
        /// </summary>
        public const string ANIMATION_ONLY = "panel:animation_only";
        public const string AUTO_CLOSE = "panel:auto_close";
        public const string DURATION = "panel:duration";
        public const string OPEN_TO_OBJECT = "panel:open_to_object";

        /// <summary>
        /// 面板自定义类型
        /// </summary>
        public const string LUA = "panel:lua";
         
        /// <summary>
        /// 剔除
        /// </summary>
        public const string CULLING = "panel:cull";
    }
}
