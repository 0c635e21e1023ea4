/*
 * String keys for the four dialog cell kinds, each prefixed "dialog:".
 */
namespace game.ai.dialog
{
    public static class DialogCellType
    {
        public const string Root = "dialog:root";
        public const string Group = "dialog:group";
        public const string Content = "dialog:content";
        public const string Button = "dialog:button";
    }
}
