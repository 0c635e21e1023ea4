/*
 * A repeat decorator for scene trees that takes its randomness from the host.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.assetdb;
using System;
using UnityEngine;
using pure.stateMachine.interfaces;


namespace game.ai.scenetree
{
    public sealed class SceneDeco_Repeat : BehaviorDeco_Repeat<SceneInput, SceneOutput>
    {
        protected override System.Random GetRandom(SceneInput input)
        {
            // The host's randomSeed ties the decorator's random draws to that host's random
            // sequence.
            return input.host.randomSeed;
        }
    }


}
