/*
 * Enums for the kinds of teleport point and for how a teleport becomes active.
 */
using game.ai.entity;
using game.mono.mono;
using UnityEngine;
using pure;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using game.net;
using UnityEngine.UI;
using pure.scene;

namespace game.mono.mono
{
    /// <summary>
    /// Entrance = 0, Teleport = 1 and Rebirth = 2 by declaration order.
    /// </summary>
    public enum TeleportType
    {
        Entrance,
        Teleport,
        Rebirth
    }
    
    /// <summary>
    /// ByCondition = 0 and ByValue = 1 in declaration order.
    /// </summary>
    public enum TeleportActiveMode
    {
        ByCondition,
        ByValue
    }
}
