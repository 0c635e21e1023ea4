/*
 * Searches nearby entities for a drop the model can pick up and sets the nearest one as the
 * Current target. OnStart chooses a search range and sight from the model's Aux_Npc data, or uses
 * fixed defaults. Each OnUpdate queries the scene's AOI manager inside a square around the model.
 * aoi_filter keeps only valid drop entities, and the closest by squared distance is chosen. The
 * status stays RUNING, so the node keeps searching until the tree stops it.
 */
using game.ai.entity;
using game.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.memory;
using game.lua;
using game.mediator;
using game.mono.data;
using game.mono.range;
using game.physic;
using UnityEngine;
using pure.utils.mathTools;

namespace game.ai.machine.action.core
{
    public class AIAct_SearchPickTarget:CpxAction
    {
        /// <summary>
        /// Holds the search half-width and the sight shape chosen at start, so OnUpdate does not
        /// read the NPC data again.
        /// </summary>
        private sealed class Context:RpxContext
        {
            public float range;
            public SightData sight;
        }

        protected override void OnStart(CpxInput input,CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var ctx = GetContext<Context>(input);
            var npcData = model.data as Aux_Npc;
            if (npcData!=null)
            {
                // The search box reaches past the sight radius by half. For example, radius 8
                // gives a range of 12, and the filter's InSight test still applies the actual
                // sight.
                ctx.range = npcData.sight.radius * 1.5f;
                ctx.sight = npcData.sight;
            }else
            {
                // Models without Aux_Npc data use a range of 10 and a fixed SightData built here.
                ctx.range = 10;
                ctx.sight = new SightData(SightShape.Round, 10, 60, 1, Vector3.zero);
            }
            ctx.status = CompStatus.RUNING;
        }

        private static void search(Context ctx,IModelEntity model)
        {
            if (ctx.status != CompStatus.RUNING) return;
            var aoiMgr=SceneCenter.aoi;
            // With no AOI manager in the scene, the search is skipped this tick and the node keeps
            // running.
            if (aoiMgr==null) return;
            // The using block disposes the recycle list wrapper when the search ends.
            using(RecycleListVO<IModelEntity> vo = new RecycleListVO<IModelEntity>())
            {
                var list = vo.list;
                // The box is a square centred on the model's 2D position from ToVec2, with side 2
                // × range. For example, range 12 at (5, 3) gives position (-7, -9) and size (24,
                // 24).
                var rect = new Rect();
                var ext = Vector2.one * ctx.range;
                rect.position = model.position.ToVec2() - ext;
                rect.size = ext * 2;
                //find data 
                aoiMgr.GetObjectInArea(rect,list,new aoi_filter(model,ctx.sight));
                IModelEntity picked = null;
                // Squared distances rank candidates the same way as real distances without a
                // square root. Because the comparison is strict, the first of two equally close
                // entities wins.
                var dis = float.PositiveInfinity;
                for (var i=0;i<list.Count;i++)
                {
                    var element = list[i];
                    var sqrDis = (element.position-model.position).sqrMagnitude;
                    if (sqrDis< dis)
                    {
                        picked = element;
                        dis = sqrDis;
                    }
                }
                // When nothing passes the filter, the existing Current target is left unchanged.
                if (picked != null)
                {
                    model.targets.Set(TargetType.Current,picked);
                }
            }
        }
        protected override BehaviorStatus OnUpdate(CpxInput input,CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            var ctx = GetContext<Context>(input);
            search(ctx,model);
            return ctx.status.Get();
        }

        /// <summary>
        /// A struct predicate passed to GetObjectInArea. It holds the searching model and its
        /// sight.
        /// </summary>
        private struct aoi_filter : IAOIPredicator<IModelEntity>
        {
            private IModelEntity _me;
            private SightData _sight;
            public aoi_filter(IModelEntity model,SightData sight)
            {
                _me = model;
                _sight = sight;
            }
            bool IAOIPredicator<IModelEntity>.Check(IModelEntity m)
            {
                // Rejects the model itself, disposed entities, and entities in Dead, FakeDead or
                // InActivate mode before looking at their data.
                if (m == _me) return false;
                if (m.isDisposed) return false;
                switch (m.mode)
                {
                    case ActionMode.Dead:
                    case ActionMode.FakeDead:
                    case ActionMode.InActivate:
                        return false;
                }
                Aux_Drop aux;
                // Only entities whose data is Aux_Drop count as pickable.
                if ((aux = m.data as Aux_Drop) == null) return false;
                //拾取对象强制检查
                var picker = _me;
                // A model that is not the host picks on behalf of its Follow target. The chosen
                // picker must itself be the host, or no drop passes.
                if (!picker.isHost)
                {
                    picker = _me.targets.Get(TargetType.Follow);
                }

                if (picker == null || !picker.isHost)
                {
                    return false;
                }

                // CanPick is tested against the picker, but sight and the Lua bet check use the
                // searching model. Short-circuiting means the Lua call is made only for drops that
                // pass the first two tests.
                return aux.CanPick(picker)
                       && _sight.InSight(_me, m, SightWork.CanSee)
                       && BridgeCallLua.CheckBetPick(_me.id,aux.dropId);
            }
        }
    }
}
