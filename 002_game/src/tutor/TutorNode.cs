/*
 * Tutorial node contract bound for Lua through CSharpCallLua, declared alongside the arrow shape
 * and register type enums.
 */
using pure;
using UnityEngine;
using XLua;

namespace game.tutor
{
    public enum TutorArrowShape { Round, Rect }
    public enum TutorRegisterType { Button, Tab, Pane }
    [CSharpCallLua]
    public interface ITutorNode
    {
        long groupId { get; }
        long guid { get; }
        string tutorKey { get; }
        string prefab { get; }
        /// <summary>
        /// status is the only settable member; every other member is read-only.
        /// </summary>
        int status { get; set; }
        int maxCount { get; }
        string description { get; }
        float duration { get; }
        Vector2 extend { get; }
        bool autoSize { get; }
        int shape { get; }
        object targetObject { get;}

    }
}
