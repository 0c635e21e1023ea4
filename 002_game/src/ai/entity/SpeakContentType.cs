/*
 * Lists four speech content kinds, 0 to 3, each labelled by a Chinese Description attribute.
 */
namespace game.ai.entity
{
    using System.ComponentModel;

    public enum SpeakContentType
    {
        [Description("咨询名称")]
        QuestTitle = 0,

        [Description("咨询内容")]
        QuestContent = 1,

        [Description("气泡内容")]
        BubbleContent = 2,

        [Description("面板内容")]
        PanelContent = 3,

    }
}
