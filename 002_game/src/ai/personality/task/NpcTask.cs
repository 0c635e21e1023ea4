/*
 * Defines the tasks an NPC's personality can choose, each naming an ActionMode and carrying the
 * data that mode needs. Executing a task sets the entity's mode to the task's type. When the
 * entity's data is Aux_Npc, execution also records the task as its nextTask. The attack task
 * instead sets the current target and leaves nextTask untouched.
 */
using game.ai.entity;
using game.mono.data;
using UnityEngine;

namespace game.ai.personality.task
{
    public abstract class NpcTask
    {
        public abstract ActionMode type { get; }

        public virtual void Execute(IModelEntity entity)
        {
            entity.mode = type;
            var aux = entity.data as Aux_Npc;
            if (aux != null)
                aux.nextTask = this;
        }
    }

    sealed class NpcTask_Attack : NpcTask
    {
        public IModelEntity target;

        public override ActionMode type
        {
            get { return ActionMode.Attack; }
        }

        /// <summary>
        /// Overrides without calling the base, so the mode is set but no nextTask is recorded on
        /// Aux_Npc data.
        /// </summary>
        public override void Execute(IModelEntity npc)
        {
            npc.mode = ActionMode.Attack;
            npc.targets.Set(TargetType.Current, target);
        }
    }

    sealed class NpcTask_CallHelp : NpcTask
    {
        public NpcTask_Investigate source;

        /// <summary>
        /// Read through the source investigate task, so source must be set before this is used.
        /// </summary>
        public IModelEntity wanted
        {
            get { return source.wanted; }
        }

        public override ActionMode type
        {
            get { return ActionMode.CallHelp; }
        }
    }

    class NpcTask_CallPolice:NpcTask
    {
        public IModelEntity wanted;
        public Vector3 location;
        public int count;

        public override ActionMode type
        {
            get { return ActionMode.CallPolice; }
        }
    }

    class NpcTask_GoHelp : NpcTask
    {
        public IModelEntity helpTarget;
        public IModelEntity wanted;
        public override ActionMode type
        {
            get { return ActionMode.Help; }
        }
    }

    sealed class NpcTask_Flee : NpcTask
    {
        public IModelEntity awayfrom;
        public Vector3 location;
        public override ActionMode type
        {
            get { return ActionMode.Flee; }
        }
    }
}
