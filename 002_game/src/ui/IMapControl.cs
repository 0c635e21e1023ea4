/*
 * Internal ticker-driven map control with an adjustable offset and a scene change hook.
 */
using pure.ticker;
using UnityEngine;
using game.ai.entity;
using pure;
using game.physic;

namespace game.ui
{
    interface IMapControl : ITicker
    {
        Vector2 offset { get; set; }
        void OnSceneChange();
    }
}
