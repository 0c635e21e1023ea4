/*
 * Summons one NPC next to the attached entity over several ticks. The prefab loads asynchronously,
 * then an NPC entity is built from its data components and given the summoner's relation, follow
 * target, navigation layer and a state machine before it is registered with EntityManager.
 * Settings come from a Lua table with id, prefab, duetime, mode and machine. Enter starts the
 * coroutine, each Tick advances it one step, and when it ends the helper detaches itself. A
 * missing component logs an error and stops without creating anything.
 */
using game.ai.auxliliary;
using pure.assetdb;
using pure.entity.interfaces;
using pure.physic;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;
using pure.ticker;
using pure.utils.debug;
using pure.utils.memory;
using game.ai.scenetree;
using System.Collections;
using game.manager;
using game.mono.data;
using game.mono.data.npc;
using game.physic;
using pure.utils.material;
using pure.utils.mathTools;
using UnityEngine;
using game.ai.personality;

namespace game.ai.entity
{
    public class Aux_CreateSummonNpc : IAuxInternalTick
    {
        private readonly long _id;
        private readonly string _prefab;
        private readonly double _duetime;
        private readonly string _machine;
        private readonly SummonCreate _create;

        //runtime.
        private IModelEntity _entity;
        private IEnumerator _process;

        /// <summary>
        /// Vector3.zero means no fixed spot, and build_progress then picks a random passable point
        /// around the summoner.
        /// </summary>
        private Vector3 _position;

        public Aux_CreateSummonNpc(XLua.LuaTable tb) : this(tb, Vector3.zero)
        {
        }

        public Aux_CreateSummonNpc(XLua.LuaTable tb, Vector3 p)
        {
            _id = tb.Get<long>("id");
            _prefab = tb.Get<string>("prefab");
            _duetime = tb.Get<double>("duetime");
            _create = (SummonCreate) tb.Get<int>("mode");
            _machine = tb.Get<string>("machine");
            _position = p;
        }

        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = entity as IModelEntity;
        }


        void IAuxiliary.Enter()
        {
            _process = build_progress();
        }

        /// <summary>
        /// The enumerator is stepped once per tick. When MoveNext returns false, the work is
        /// finished or aborted and this helper removes itself from its entity.
        /// </summary>
        void ITicker.Tick(double now)
        {
            if (_process != null && !_process.MoveNext())
            {
                _process = null;
                _entity.Detach(this);
            }
        }

        IEnumerator build_progress()
        {
            var loader = new PrefabLoader();
            var e = loader.Load(_prefab, AssetLife.SceneLife);
            while (e.MoveNext()) yield return null;
            if (!loader.prefab)
            {
                GlobalLogger.Error(string.Format("prefab {0} lost", _prefab));
                yield break;
            }

            GameObject prefab = loader.prefab;

            var npcData = prefab.GetComponentInChildren<NpcData_Dll>();

            if (!npcData)
            {
                GlobalLogger.Error(string.Format("{0} has no npcData", _prefab));
                yield break;
            }
            var physic = prefab.GetComponentInChildren<PhysicData_Dll>();
            if (!physic)
            {
                GlobalLogger.Error(string.Format("{0} has no physicData", _prefab));
                yield break;
            }
            var instance = prefab.GetComponentInChildren<NpcInstance_Dll>();
            if (!instance)
            {
                GlobalLogger.Error(string.Format("{0} has no npcInstance", _prefab));
                yield break;
            }

            // The NPC entity is assembled by hand below, so automatic creation on the prefab's
            // instance component is switched off before an object is taken from the pool.
            instance.autoCreate = false;

            var go = GameObjectPool.Get(loader.prefab, LifeMode.SceneLife);

            // 获取默认位置
            if (_position == Vector3.zero)
            {
                var prefabCollider = prefab.GetComponentInChildren<CapsuleCollider>();
                // Uses 0.3 when the prefab has no capsule collider.
                float prefabRadius = prefabCollider ? prefabCollider.radius : 0.3f;

                _position = pick_random_position(prefabRadius, _entity.navLayer);
            }

            Transform root = _entity.navScene.transform;
            Transform trans = go.transform;
            trans.SetParent(root, false);
            trans.position = _position;
            trans.localScale = Vector3.one;
            GameObjectUtils.SetActive(go, true);

            IModelEntity assist = new npc_entity(go, physic.speed, EntityType.Npc,
                instance.CreateRenderer(go))
            {
                id = _id,
                name = go.name,
                rvo = physic.rvoData,
                physicStatus = (PhysicStatus) (PhysicMode.UseGravity | PhysicMode.UseGeometry)
            };
            assist.mode = ActionMode.InActivate;
            assist.Attach<Aux_Npc>(new Aux_Npc())
                .Set(instance)
                .Set(instance.initData)
                .Set(npcData)
                .SetBirthPoint(_position);
            assist.propertyCollection.Set(instance.properties); // 覆盖属性

            // A host summoner makes the NPC an ally; otherwise the NPC copies the summoner's
            // relation.
            assist.relation = _entity.isHost ? Relation.Ally : _entity.relation;

            assist.Attach<Aux_Physic>(new Aux_Physic())
                .ChangeModel(go);


            assist.targets.Set(TargetType.Follow, _entity);
            assist.orientation = _entity.orientation;

            if (_duetime > 0)
            {
                assist.Attach(new Aux_NpcLife(_duetime));
            }

            CpxController cpx;

            // Uses the named machine file when it is set and found; otherwise the prefab's own
            // machine data supplies the controller.
            if (string.IsNullOrEmpty(_machine)
                || !MachineFileUtils.TryGet(_machine, out cpx))
            {
                cpx = instance.machineData.GetControl();
            }
            assist.runtimeController.ChangeSource(cpx);
            assist.runtimeController.instanceID = go.GetInstanceID();
            assist.navLayer = _entity.navLayer;

            SourceScene act;
            // In EnterScene mode, if the NPC has a BecomeVisible action, it starts hidden with
            // every renderer off and a scene tree runner plays the entrance. In any other case the
            // dissolve keyword is turned off and the NPC becomes Idle at once.
            if ((int) _create == (int) SummonCreate.EnterScene
                && assist.actionCollection.TryGet(ActionType.BecomeVisible, ActionPhase.Normal, out act))
            {
                assist.visible = false;
                assist.GetAttach<SingleRenderer>().visible = false;
                Renderer[] temp = go.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < temp.Length; ++i)
                {
                    temp[i].enabled = false;
                }
                assist.mode = ActionMode.InActivate;

                SceneActRoot tree = act.root;
                if (tree == null)
                {
                    GlobalLogger.Error("fuck tree is nil");
                    yield break;
                }
                assist.Attach(new Aux_SceneTreeRunner(tree));
            }
            else
            {
                default(SetShaderKeywordEnabledJob).Call(assist, ShaderProperty.KDissolveOn, false);
                assist.mode = ActionMode.Idle;
            }

            // taunt
            var taunt = go.GetComponent<NpcTaunt_Dll>();
            if (taunt)
            {
                assist.Attach(taunt);
            }

            // Registration and Initialize come last, after every attachment and setting is in
            // place.
            EntityManager.Add(assist);
            assist.Initialize();
        }

        /// <summary>
        /// Tries up to 10 random points and returns the first one the navigator reports passable,
        /// or the summoner's own position if none is; with a null navigator the first try is
        /// accepted. Angles cover the full circle around the summoner's facing. Example: radius 0.3
        /// plus summoner radius 0.5 gives 0.8. With every random draw at 0.5, rangedis = 0.8 + 4.2
        /// × 0.5 = 2.9, and the distance is lerp(0.8, 3.7, 0.5) = 2.25.
        /// </summary>
        private Vector3 pick_random_position(float radius, short sceneLy)
        {
            IPhysicScene sc;
            EntityManager.TryGetNavigator(sceneLy, out sc);

            radius += _entity.radius;

            Vector3 basic = _entity.position;
            float ortA = _entity.orientation;
            for (int i = 0; i < 10; ++i)
            {
                float ort = Mathf.Lerp(-180, 180, _entity.nextRandom) + ortA;
                Vector3 o = Vector3.forward.Rotate(ort);

                float rangedis = Mathf.Lerp(radius, 5f, _entity.nextRandom);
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

        void IAuxiliary.Exit()
        {
        }

        /// <summary>
        /// Minimal NativeEntity: attaches the renderer and starts at the GameObject's position,
        /// which build_progress has already set.
        /// </summary>
        sealed class npc_entity : NativeEntity
        {
            internal npc_entity(GameObject go, float sp, EntityType et, IModelRenderer render)
            {
                Attach(render);
                MoveTo(go.transform.position);
                speed = sp;
                entityType = et;
                name = go.name;
            }
        }
    }
}
