/*
 * Bit flags naming the parts of scene startup. Each member is its own bit, so values combine.
 */
using game.ai.entity;
using game.mono.mono;
using pure.lua;
using pure.physic;
using pure.scene;
using System;
using UnityEngine;
using pure;
using pure.utils;
using XLua;
using game.net;
using game.mono.manager;
using pure.scene.enumerators;
using game.ai.firefx;
using game.ai;
using System.Xml.Serialization;
using System.Reflection.Emit;
using pure.scene;
using UnityEngine.SceneManagement;

namespace game.mono.mono
{
    /// <summary>
    /// Action is 0x10, which is 16, the fifth bit after AwakeMono 1, Pooling 2, Layer 4 and Npc 8.
    /// </summary>
    [Flags]
    public enum SceneStartContent { AwakeMono = 0x1, Pooling = 0x2, Layer = 0x4, Npc = 0x8, Action = 0x10 }
}
