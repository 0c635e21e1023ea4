/*
 * Declares an empty class with no members and no base type.
 */
using UnityEngine;

namespace dl.UI
{
    public class EmojiText  {
    }
}
