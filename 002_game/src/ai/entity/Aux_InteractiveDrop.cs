/*
 * Drives an interactive drop that stays attached to its dropper. Enter sets physics from the drop
 * data, makes the entity interactive with nearby data and copies the dropper's navigation layer.
 * Each tick then moves the entity to the dropper's Hud bone slot. Unlike Aux_Drop, it never
 * expires or picks itself, and when the dropper cannot be found the entity keeps its last
 * position. Exit removes it from the map and clears the effect prefab on its bone component.
 */
using game.lua;
using game.manager;
using game.mono.data;
using game.physic;
using game.ui;
using pure.entity.interfaces;
using pure.physic;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.ticker;

namespace game.ai.entity
{
    public class Aux_InteractiveDrop : IAux_Data, IAux_Relation, IAuxiliary, IAuxInternalTick, ITicker
    {
        /// <summary>
        /// Bone slot key passed to GetSlot, computed once from the name.
        /// </summary>
        private static readonly int BONE = "Hud".GetHashCode();

        private game.mono.data.DropData_Dll _data;

        public IModelEntity entity { get; private set; }

        public long dropperId { get; }
        public long dropId { get; }

        public Aux_InteractiveDrop(game.mono.data.DropData_Dll data, IDropData source)
        {
            _data = data;
            dropId = source.id;
            dropperId = source.dropper;
        }

        void IAuxiliary.SetEntity(IEntity en)
        {
            this.entity = (IModelEntity) en;
        }

        void IAuxiliary.Enter()
        {
            var ps = this.entity.physicStatus;
            ps.useGravity = _data.useGravity;
            ps.useCollide = _data.useCollide;
            this.entity.physicStatus = ps;
            this.entity.nearbyData = _data.nearbyData;
            this.entity.interactive = true;
            var host = EntityManager.Find<IModelEntity>(dropperId);
            // Navigation layer 0 when the dropper is gone.
            this.entity.navLayer = (host != null) ? host.navLayer : (short) 0;
        }

        void ITicker.Tick(double now)
        {
            // The dropper is looked up every tick, so the drop follows it as it moves.
            var host = EntityManager.Find<IModelEntity>(dropperId);
            if (host == null)
            {
                return;
            }

            var slot = host.boneCollection.GetSlot(BONE);
            this.entity.MoveTo(slot.position);
        }

        void IAuxiliary.Exit()
        {
            MapManager.Remove(this.entity);
            if (_data)
            {
                var bone = _data.GetComponent<FbxBone_Dll>();
                if (bone)
                    bone.prefab = null;
            }
        }

        Relation IAux_Relation.GetRalationTo(IModelEntity target)
        {
            return Relation.None;
        }

        void IAux_Data.SetModeTime(ActionMode m, double time)
        {
        }

        double IAux_Data.GetModeTime(ActionMode m)
        {
            return 0;
        }

        /// <summary>
        /// Always active, since nothing here spaces out its picks.
        /// </summary>
        bool IAux_Data.active
        {
            get { return true; }
        }

        bool IAux_Data.canPush
        {
            get { return false; }
        }

        bool IAux_Data.canHitFly
        {
            get { return false; }
        }

        HitMode IAux_Data.hitMode
        {
            get { return HitMode.Hit; }
        }

        AssistData IAux_Data.assist
        {
            get { return null; }
        }

        float IAux_Data.dieAwayPossibility
        {
            get { return 0; }
        }

        int IAux_Data.pathFindLoopAdd
        {
            get { return 0; }
        }
    }
}
