/*
 * Plain data that pairs a sight shape with a centre, an orientation and a colour, with no
 * behavior.
 */
using game.ai.entity;
using game.mono.range;
using game.physic;
using pure.ticker;
using UnityEngine;
using pure.utils.mathTools;

namespace game.ai.firefx.core
{
    public class SearchRangeDebuger 
    {
        public SightData sight;
        public Vector3 center;
        public float orient;
        public Color color;
    }
}
