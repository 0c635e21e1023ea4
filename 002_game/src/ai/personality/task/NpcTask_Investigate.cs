/*
 * Task for an NPC to investigate a wanted entity at a location. Its type reports
 * ActionMode.Investigate.
 */
using game.ai.entity;
using game.mono.data;
using UnityEngine;

namespace game.ai.personality.task 
{
    internal class NpcTask_Investigate : NpcTask
    {
        public IModelEntity wanted;
        public Vector3 location;
        public int count;

        public override  ActionMode type => ActionMode.Investigate;
    }
}
