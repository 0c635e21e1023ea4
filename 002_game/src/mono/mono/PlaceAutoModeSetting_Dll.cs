/*
 * Plain per-place component with inspector settings for the player's automatic mode: pathfinding
 * range and loop count, following data and distances, sight shapes, which auto behaviours are
 * allowed, and timing values. It holds no logic of its own.
 */
using UnityEngine;
using System;
using pure.utils;
using pure.database.structure;
using pure.utils.mathTools;
using game.mono.ai;
using game.ai.entity;
using game.mono.data;
using game.mono.range;
namespace game.mono.mono
{
    public abstract class PlaceAutoModeSetting_Dll : MonoBehaviour
    {
        [Range(10, 300)]
        public int       aioRange              = 10;
        public int       playerPathFindLoopAdd = 0;
        public AssistData   followData = new AssistData();
        /// <summary>
        /// Defaults to two distances, 3 and 2.
        /// </summary>
        public float[]   followDistance       = new[] {3f, 2f};
        public PlayerAutoMode enterMode = PlayerAutoMode.Automatic;
        public SightData    sight         = new SightData(SightShape.Round, 10, 60, 1);
        public SightData    followSight   = new SightData(SightShape.Round, 5, 60, 1);
        public bool canAutoFight = true;
        public bool canFollow    = true;
        public float timeBackAuto = 3;
        public float warmUp = 0;
    }
}
