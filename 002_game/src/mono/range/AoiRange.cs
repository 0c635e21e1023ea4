/*
 * Range and sight option enums. GuideType, SightWork and NpcRangeUsage are bit flags; SightShape
 * and RangeMode are single choices.
 */
using UnityEngine;
using XLua;
using game.ai.entity;
using game.ai;
using game.ai.firefx;
using pure.utils;
using game.utils;
using System;
using System.ComponentModel;
using System.Collections.Concurrent;
using pure.lua;
using pure;

namespace game.mono.range
{
    [Flags]
    public enum GuideType { Map = 1, Direction = 1 << 1 }

    [Flags]
    public enum SightWork { Hit = 1, CanSee = 2 }

    [Flags]
    public enum NpcRangeUsage { Chase = 1, CallHelp = 1 << 1, Investigate = 1 << 2 }

    public enum SightShape { Round, Sector, Line }
    /// <summary>
    /// The Description attributes carry Chinese display labels for each mode.
    /// </summary>
    public enum RangeMode { [Description("圆形")]Round, [Description("区域")]Area }
}
