/*
 * Player control modes: Manual = 0, Automatic = 1, FollowTeam = 2 in declaration order.
 */
using pure.ui;
using UnityEngine;
using XLua;
using game.ai.entity;
using pure;
using game.ui;
using pure.utils;
using game.utils;
using game.ai;
using pure.physic;
using pure.lua;
using static UnityEngine.GameObject;
using Obj = System.Object;

namespace game.mono.mono
{
    public enum PlayerAutoMode { Manual, Automatic, FollowTeam }
}
