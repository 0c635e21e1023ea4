/*
 * Two gender values, each with a Description attribute that holds its display label.
 */
using System.ComponentModel;

namespace game.ai.entity
{
    public enum Gender
    {
        [Description("男性")]
        Male,
        [Description("女性")]
        Female,
    }
}
