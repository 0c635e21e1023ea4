using game.ai.entity;
using game.mono.mono;
using pure.lua;
using pure.physic;
using pure.scene;
using System;
using UnityEngine;
using pure;
using pure.loader;
using game.data;
using pure.utils;
using game.mono.@interface;
using XLua;
using image.atlas;
using game.net;
using game.pools;
using game.camera;
using game.picker;
using Purity;
using game.data.action;
using game.data.gameobject;
using Action = game.data.action.Action;
using game.mono.manager;
using pure.physic.translator;
using game.gos.action;
using pure.foundation;
using pure.plat;
using pure.scene.enumerators;
using pure.graphics;
using game.ai.firefx;
using game.ai.graphics;
using game.gos.graphics;
using game.ai.state;
using game.battle;
using game.ai;
using game.gos.data;
using game.gos.buff;
using pure.data;
using UnityLitJson;
using System.Xml.Serialization;
using System.Reflection.Emit;
using game.config;
using pure.scene;
using UnityEngine.SceneManagement;

namespace game.mono.mono
{
    /// <summary>
    /// Steps of scene start as distinct bits, so several can be combined, e.g. AwakeMono | Npc =
    /// 0x9.
    /// </summary>
    [Flags]
    public enum SceneStartContent { AwakeMono = 0x1, Pooling = 0x2, Layer = 0x4, Npc = 0x8, Action = 0x10 }
}
