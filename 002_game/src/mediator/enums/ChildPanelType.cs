namespace game.mediator.enums
{
    /// <summary>
    /// 子面板类型
    /// </summary>
    public enum ChildPanelType
    {
        /*自动子面板*/
        Normal,
        /*手动子面板*/
        Manual,

        /*选择型容器*/
        Tab,
        /*叠挃栈容器*/
        Stack
    }
}
