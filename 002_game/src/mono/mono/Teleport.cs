using game.ai.entity;
using game.mono.mono;
using game.mono.mono.push;
using UnityEngine;
using pure;
using game.data;
using UnityEngine.EventSystems;
using game.mono.@interface;
using UnityEngine.SceneManagement;
using game.net;
using pure.render;
using game.pools;
using UnityEngine.UI;
using game.data.action;
using game.gos.data;
using pure.scene;
using game.data.spec;
using game.data.gameobject.npc;
using game.constant;

namespace game.mono.mono
{
    /// <summary>
    /// Entrance = 0 and Teleport = 1 by declaration order.
    /// </summary>
    public enum TeleportType
    {
        Entrance,
        Teleport
    }
    
    /// <summary>
    /// ByCondition = 0 and ByValue = 1 by declaration order.
    /// </summary>
    public enum TeleportActiveMode
    {
        ByCondition,
        ByValue
    }
}
