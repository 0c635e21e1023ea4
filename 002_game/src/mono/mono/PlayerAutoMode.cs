using pure.ui;
using UnityEngine;
using game.ai.movement;
using XLua;
using game.ai.entity;
using game.data;
using pure;
using game.ui;
using game.state;
using game.state.impl;
using pure.utils;
using game.utils;
using game.data.action;
using game.ai;
using game.ai.graphics;
using game.ai.state;
using game.gos.@event;
using game.ai.utils;
using game.ai.state.impl;
using pure.physic;
using pure.data;
using pure.lua;
using game.data.spec;
using static UnityEngine.GameObject;
using Obj = System.Object;
using game.gos.data;

namespace game.mono.mono
{
    /// <summary>
    /// Values run from Manual = 0 in declaration order; reordering changes any stored or compared
    /// integer.
    /// </summary>
    public enum PlayerAutoMode { Manual, Automatic, FollowTeam }
}
