/*
 * Spawns summoned NPCs for a fire-fx summon node. Aux_SummonNpc, attached to the summoner, looks
 * up the node's machine, loads its prefab over several ticks and creates qty NPCs at random
 * passable points within the node's angle and distance ranges. When the node has child nodes, each
 * NPC starts hidden and an Aux_SummonEnter runs that branch; controller, lifetime and symbiosis
 * are applied only when the branch completes. Otherwise they are applied at creation.
 * Aux_SummonSymbiosis later ends a summon once its owner dies or is disposed.
 */
using game.ai.firefx.action;
using game.ai.firefx.core;
using game.ai.scenetree;
using pure.assetdb;
using pure.database.structure.tree;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;
using pure.ticker;
using pure.utils.fileTools;
using pure.utils.mathTools;
using System.Collections;
using game.lua;
using game.mono.data;
using game.mono.data.npc;
using game.physic;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;
using game.ai.auxliliary;
using game.manager;
using pure.physic;
using IEntity = pure.stateMachine.interfaces.IEntity;

namespace game.ai.entity
{
    /// <summary>
    /// 创建子控实体
    /// 并不能作为内置节点存在
    /// </summary>
    internal sealed class Aux_SummonEnter : Aux_FxBranchRunner
    {
        readonly FireFxAct_Summon _source;
        readonly CpxController _cpx;
        readonly IModelEntity _owner;

        public Aux_SummonEnter(FireFxAct_Summon src, FireFxRoot root, CpxController cpx, IModelEntity owner) : base(root, src)
        {
            _source = src;
            _cpx = cpx;
            _owner = owner;
            // on_done runs when the fx branch finishes, so the summon gets its controller only
            // after the entrance has played.
            onTreeComplete = on_done;
        }

        void on_done(IModelEntity e)
        {
            e.runtimeController.ChangeSource(_cpx);

            if (_source.duration > 0)
            {
                // The lifetime is passed as an absolute time, the node duration plus the summon's
                // current clock. For example, duration 10 at time 35 gives 45.
                e.Attach(new Aux_NpcLife(_source.duration + e.time.time));
            }
            if (_source.symbiosis)
            {
                e.Attach(new Aux_SummonSymbiosis(this._owner));
            }
        }
    }
    /// <summary>
    /// 创建子控实体
    /// </summary>
    public sealed class Aux_SummonNpc : IAuxInternalTick
    {
        /// <summary>
        /// Filled by build_progress from the machine file, then handed to each summon, either
        /// directly or through Aux_SummonEnter.
        /// </summary>
        private CpxController _control;
        private IModelEntity _entity;
        private IEnumerator _enum;
        private readonly FireFxAct_Summon _tree;

        readonly FireFxRoot _root;

        /// <summary>
        /// The summoner given at construction. It supplies the navigation scene and layer and is
        /// the owner for symbiosis, while placement, relation and the follow target use the entity
        /// this helper is attached to.
        /// </summary>
        private IModelEntity _host;

        public Aux_SummonNpc(IModelEntity host, FireFxAct_Summon tree, FireFxRoot root)
        {
            _tree = tree;
            _root = root;
            _host = host;
        }

        void IAuxiliary.SetEntity(IEntity val)
        {
            _entity = val as IModelEntity;
        }


        void IAuxiliary.Enter()
        {
            _enum = build_progress();
        }


        /// <summary>
        /// Steps the build coroutine once per tick and detaches this helper once it ends.
        /// </summary>
        void ITicker.Tick(double now)
        {
            if (_enum != null && !_enum.MoveNext())
            {
                _entity.Detach(this);
            }
        }

        void IAuxiliary.Exit()
        {
            _enum = null;
        }

        private IEnumerator build_progress()
        {
            //get Control.

            var asset = _tree.machine.GetFileName();
            //控制器  存放位置 缓存里 _control
            if (!MachineFileUtils.TryGet(asset, out _control))
            {
                GlobalLogger.Error(string.Format("machine {0} lost", _tree.machine));
                yield break;
            }


            var loader = new PrefabLoader();
            string prefab = _tree.prefab;
            var e = loader.Load(prefab, AssetLife.SceneLife);
            while (e.MoveNext()) yield return null;
            // An empty load ends here without logging.
            if(!loader.prefab)  yield break;

            GameObject p = loader.prefab;

            var npcData = p.GetComponentInChildren<NpcData_Dll>();
            if (!npcData)
            {
                GlobalLogger.Error(string.Format("{0} has no npcData", prefab));
                yield break;
            }
            var physic = p.GetComponentInChildren<PhysicData_Dll>();
            if (!physic)
            {
                GlobalLogger.Error(string.Format("{0} has no physicData", prefab));
                yield break;
            }
            var instance = p.GetComponentInChildren<NpcInstance_Dll>();
            if (!instance)
            {
                GlobalLogger.Error(string.Format("{0} has no npcInstance", prefab));
                yield break;
            }

            var cc = p.GetComponentInChildren<CapsuleCollider>();
            float radius = cc ? cc.radius : 0.3f;

            // Each summon shares the loaded prefab and the one controller, but each takes its own
            // object from the pool.
            for (int i = 0; i < _tree.qty; ++i)
                //创建
                create_sommon(p, npcData, physic, radius);
        }

        void create_sommon(GameObject prefab, NpcData_Dll npcData, PhysicData_Dll physic, float radius)
        {
            //do property.
            GameObject go = GameObjectPool.Get(prefab, LifeMode.SceneLife);

            // Read from the pooled object itself; automatic creation is turned off because the
            // entity is built here.
            var instance = go.GetComponentInChildren<NpcInstance_Dll>();
            instance.autoCreate = false;

            //do position.
            IPhysicScene sc = _host.navScene;
            Vector3 to = pick_random_position(radius, sc);
            // Without a navigation scene, the object is parented to the scene root.
            Transform root = sc != null ? _host.navScene.transform : null;
            Transform trans = go.transform;
            trans.SetParent(root, false);
            trans.position = to;
            trans.localScale = Vector3.one;

            IModelEntity assist = new summon_entity(go, physic.speed, EntityType.Npc,
                instance.CreateRenderer(go))
            {
                id = GUID.GenerateLong64ByIntanceId(go.GetInstanceID()),
                orientation = go.transform.eulerAngles.y,
                name = go.name,
                rvo = physic.rvoData,
                relation = npcData.relation,
                physicStatus =  (PhysicStatus) (PhysicMode.UseGravity | PhysicMode.UseGeometry)
            };
            assist.mode = ActionMode.InActivate;
            assist.navLayer = _host.navLayer;

            // Lua is told about the summon before Aux_Npc and the relation override below are
            // applied.
            BridgeCallLua.SummonNpc(npcData.npcId, assist, _entity, instance.properties);
            //mark as non-primitive.
            assist.Attach<Aux_Npc>(new Aux_Npc())
                .Set(instance)
                .Set(instance.initData)
                .Set(npcData)
                .SetBirthPoint(to);
            // Replaces the relation taken from npcData. A host summoner gives Ally; otherwise the
            // summoner's relation is copied.
            assist.relation = _entity.isHost ? Relation.Ally : _entity.relation;

            assist.Attach<Aux_Physic>(new Aux_Physic())
                .ChangeModel(go);

            // Overwrites the orientation read from the object's transform.
            assist.orientation = _entity.orientation;

            assist.runtimeController.instanceID = go.GetInstanceID();

            // 打工机-目前位置表现是依附actor
            assist.targets.Set(TargetType.Follow, _entity);
            // Child nodes mean an entrance branch must run first. The summon stays inactive,
            // invisible and non-interactive, with renderers off, until completion of
            // Aux_SummonEnter gives it the controller.
            if (_tree.numChildren > 0)
            {
                assist.mode = ActionMode.InActivate;
                assist.visible = false;
                assist.interactive = false;
                var temp = assist.GetComponentsInChildren<Renderer>();
                foreach (var t in temp)
                {
                    t.enabled = false;
                }
                assist.Attach<Aux_SummonEnter>(new Aux_SummonEnter(_tree, _root, _control, this._host));
            }
            else
            {
                assist.visible = true;
                assist.interactive = true;
                var temp = assist.GetComponentsInChildren<Renderer>();
                foreach (var t in temp)
                {
                    t.enabled = true;
                }
                assist.mode = ActionMode.Idle;
                assist.runtimeController.ChangeSource(_control);

                if (_tree.duration > 0)
                {
                    assist.Attach(new Aux_NpcLife(_tree.duration + assist.time.time));
                }
                if (_tree.symbiosis)
                {
                    assist.Attach(new Aux_SummonSymbiosis(this._host));
                }
            }

            // taunt
            var taunt = go.GetComponent<NpcTaunt_Dll>();
            if (taunt)
            {
                assist.Attach(taunt);
            }

            EntityManager.Add(assist);
            assist.Initialize();
        }

        /// <summary>
        /// Up to 10 tries; the first passable point wins, and the summoner's position is the
        /// fallback. Example: angleRange (-45, 45) and distanceRange (1, 3) with every draw at 0.5
        /// give angle 0 off the summoner's facing and rangedis 2. With radius 0.3 plus summoner
        /// radius 0.5, the distance is lerp(0.8, 2.8, 0.5) = 1.8.
        /// </summary>
        Vector3 pick_random_position(float radius, IPhysicScene sc)
        {
            //半径求扩散。
            radius += _entity.radius;

            Vector3 basic = _entity.position;
            float ortA = _entity.orientation;
            for (int i = 0; i < 10; ++i)
            {
                float ort = Mathf.Lerp(_tree.angleRange.x, _tree.angleRange.y, _entity.nextRandom) + ortA;
                Vector3 o = Vector3.forward.Rotate(ort);

                float rangedis = Mathf.Lerp(_tree.distanceRange.x, _tree.distanceRange.y, _entity.nextRandom);
                o = o.normalized * Mathf.Lerp(radius, radius + rangedis, _entity.nextRandom);

                o = basic + o;
                if (sc != null && !sc.GetPassable(o))
                {
                    continue;
                }
                return o;
            }
            return basic;
        }

        sealed class summon_entity : NativeEntity
        {
            internal summon_entity(GameObject go, float sp, EntityType et, IModelRenderer r)
            {
                Attach(r);
                MoveTo(go.transform.position);
                speed = sp;
                entityType = et;
                name = go.name;
            }
        }
    }

    /// <summary>
    /// 共生生命
    /// </summary>
    public class Aux_SummonSymbiosis : IAuxInternalTick
    {
        private readonly IModelEntity _owner;

        private IModelEntity _entity;

        public Aux_SummonSymbiosis(IModelEntity owner)
        {
            _owner = owner;
        }


        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = (IModelEntity) entity;
        }

        void IAuxiliary.Enter()
        {
        }

        void IAuxiliary.Exit()
        {
        }

        /// <summary>
        /// A null owner leaves the summon alive indefinitely. Otherwise the check runs every tick
        /// until the owner is Dead or disposed; then quit runs once and this helper detaches.
        /// </summary>
        void ITicker.Tick(double now)
        {
            if (_owner == null)
                return;
            if (_owner.mode == ActionMode.Dead || _owner.isDisposed)
            {
                //让拥有者通知自己离开
                quit();
                _entity.Detach(this);
            }
        }


        /// <summary>
        /// With a BecomeInVisible action, the summon goes inactive and plays that scene tree;
        /// without one, it is marked for disposal at once.
        /// </summary>
        private void quit()
        {
            SourceScene s;
            if (_entity.actionCollection.TryGet(ActionType.BecomeInVisible, out s))
            {
                _entity.mode = ActionMode.InActivate;
                _entity.Attach(new Aux_SceneTreeRunner(s.root));
            }
            else
            {
                _entity.MarkWillDispose();
            }
        }
    }
}
