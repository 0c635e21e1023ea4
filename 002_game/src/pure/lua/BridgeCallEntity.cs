/*
 * Gives Lua scripts static entry points, registered through XLua attributes, that find scene
 * entities by a long id and then read or change them. The calls cover animation mode, state
 * machine, movement, avoidance, skills, properties, effects, summons, drops, dialogs and
 * teleports. Most methods resolve the id through id_to_entity, then return early or hand back a
 * zero or default value when nothing is found, so a stale id from Lua produces a warning rather
 * than an exception. Many actions are not carried out here but by attaching helper objects to the
 * entity with Attach, which then do the work. The four public static fields are shared values that
 * Lua can read or write; nothing in this class uses them.
 */
using UnityEngine;
using XLua;
using pure.utils.debug;
using game.manager;
using game.ai.entity;
using System.Collections.Generic;
using game.mono.mono;
using pure.utils.mathTools;
using game.ai.auxliliary;
using game.ai.machine;
using pure.assetdb;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;
using game.mono.data;
using game.ai.machine.vo;
using pure.utils.memory;
using game.ai.entity.avatar;
using game.mono.data.npc;
using pure.utils.animation;
using game.ai.scenetree;
using game.mono.ai;
using game.physic;

namespace pure.lua
{
    /// <summary>
    /// 针对EntityObject的 lua 绑定
    /// </summary>
    [LuaCallCSharp]
    [LuaNameSpace]
    public static class BridgeCallEntity
    {
        //
        // 对象
        //

        [LuaNameSpace]
        public static long hostId;
        [LuaNameSpace]
        public static int heroId;
        [LuaNameSpace]
        public static int careerId;
        [LuaNameSpace]
        public static int gender;

        /// <summary>
        /// Shorthand for the generic lookup with IModelEntity, the type almost every bridge method
        /// needs.
        /// </summary>
        static IModelEntity id_to_entity(long entityId)
        {
            return id_to_entity<IModelEntity>(entityId);
        }
        /// <summary>
        /// Resolves an id to an entity of type T with EntityManager.Find. When Find returns null, a
        /// warning is logged with the id in hexadecimal ({0:X}, so 255 prints as FF) and null is
        /// returned, so callers only need a null check.
        /// </summary>
        static T id_to_entity<T>(long entityId) where T : class, IEntity
        {
            T entity = EntityManager.Find<T>(entityId);
            if (entity == null)
            {
                GlobalLogger.Warn(string.Format("entity : {0:X} is not find", entityId));
                return null;
            }
            return entity;
        }

        /// <summary>
        /// 初始化 人物的动画模式
        /// </summary>
        /// <param name="entityId"></param>
        /// <param name="mode"></param>
        [LuaNameSpace]
        public static void InitEntityMode(long entityId, int mode, double time)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // The int from Lua is cast directly to ActionMode, so it must match the enum's numeric
            // values.
            ActionMode actionMode = (ActionMode)mode;
            // A Dead mode hides the entity before the mode is applied, so an entity initialised as
            // dead starts invisible.
            if (actionMode == ActionMode.Dead)
            {
                entity.visible = false;
            }
            entity.mode = actionMode;
            // The mode is still set when data is absent; only recording the keyframe time is
            // skipped.
            if (entity.data == null) return;
            entity.data.SetModeTime(actionMode, time);
        }

        [LuaNameSpace]
        public static void PlaySceneAct(long entityId, int mode, LuaFunction callback)
        {
            var entity = id_to_entity(entityId);
            if (entity == null)
            {
                // When the entity is missing, the callback still runs with false, so a script
                // waiting on it is not left hanging.
                if (callback != null)
                {
                    callback.Action<bool>(false);
                }
                return;
            }
            ActionType type = (ActionType)mode;
            // The callback is handed to Aux_RunTree, which carries it from here on; the attached
            // helper does the actual playing.
            Aux_RunTree runTree = new Aux_RunTree(type, callback);
            entity.Attach(runTree);
        }

        /// <summary>
        /// 设置人物的动画模式
        /// </summary>
        /// <param name="entityId"></param>
        /// <param name="mode"></param>
        [LuaNameSpace]
        public static void SetMode(long entityId, int mode)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            entity.mode = (ActionMode)mode;
        }
        /// <summary>
        /// 获取人物的动画模式
        /// </summary>
        /// <param name="entityId"></param>
        /// <returns></returns>
        [LuaNameSpace]
        public static int GetMode(long entityId)
        {
            IModelEntity entity = id_to_entity(entityId);
            // A missing entity reports 0, which Lua cannot tell apart from a mode whose value is
            // 0.
            if (entity == null) return 0;
            return (int)entity.mode;
        }
        /// <summary>
        /// 获取预设的关键帧对应的时间
        /// </summary>
        /// <param name="id"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        [LuaNameSpace]
        public static double GetModeTime(long id, int mode)
        {
            IModelEntity entity = id_to_entity(id);
            // Returns 0 when either the entity or its data is missing.
            if (entity == null) return 0;
            if (entity.data == null) return 0;
            return entity.data.GetModeTime((ActionMode)mode);
        }

        /// <summary>
        /// 设置预设的关键帧对应的时间
        /// </summary>
        /// <param name="id"></param>
        /// <param name="mode"></param>
        /// <param name="time"></param>
        [LuaNameSpace]
        public static void SetModeTime(long id, int mode, double time)
        {
            IModelEntity entity = id_to_entity(id);
            if (entity == null) return;
            if (entity.data == null) return;
            entity.data.SetModeTime((ActionMode)mode, time);
        }


        [LuaNameSpace]
        public static void SetInteractive(long entityId, bool val)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            entity.interactive = val;
        }
        [LuaNameSpace]
        public static bool GetInteractive(long entityId)
        {
            IModelEntity entity = id_to_entity(entityId);
            // Short-circuits, so a missing entity reads as not interactive.
            return entity != null && entity.interactive;
        }

        [LuaNameSpace]
        public static void ChangeState(long entityId, LuaTable tb, int layer)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            string stateName;
            // The table must hold a string field "stateName"; without it the change is abandoned
            // with a log line. The whole table is passed on too, so its other fields reach
            // ChangeState.
            if (!tb.TryGet("stateName", out stateName))
            {
                GlobalLogger.Log("changeState, no stateName found");
                return;
            }
            entity.ChangeState(stateName, layer, tb);
        }

        [LuaNameSpace]
        public static int GetAnimatorHash(string name)
        {
            // Lua can hash a parameter name once with this and pass the int to SetAnimator on
            // every later call.
            return AnimatorType.GetHash(name);
        }
        [LuaNameSpace]
        public static void SetAnimator(long id, int name, int type, float val)
        {
            IModelEntity entity = id_to_entity(id);
            if (entity == null) return;
            // type is cast to Unity's AnimatorControllerParameterType. val always travels as a
            // float, whatever the parameter type, and AnimatorSetJob.Call applies it.
            AnimatorControllerParameterType t = (AnimatorControllerParameterType)type;
            // The job is a default-initialised value; all of the work happens in its Call.
            AnimatorSetJob job = default(AnimatorSetJob);
            job.Call(entity, name, t, val);
        }
        [LuaNameSpace]
        public static void PlayAnimQueue(long entityId, AnimVO[] voList)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // The whole array is passed to Aux_AnimQueue, which the entity then runs as an
            // attachment.
            entity.Attach(new Aux_AnimQueue(voList));
        }

        [LuaNameSpace]
        public static void CreateMachine(long entityId, string machine)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            CpxController cpx;
            // The name is looked up with MachineFileUtils.TryGet. An unknown name logs an error
            // and leaves the current controller untouched.
            if (!MachineFileUtils.TryGet(machine, out cpx))
            {
                GlobalLogger.Error(string.Format("machine {0} not found", machine));
                return;
            }
            // The existing runtime controller is kept; only its source is swapped for the loaded
            // one.
            entity.runtimeController.ChangeSource(cpx);
        }

        [LuaNameSpace]
        public static void CreateSummon(long host, LuaTable tb)
        {
            IModelEntity entity = id_to_entity(host);
            if (entity == null)
            {
                return;
            }
            // The host owns the summon helper, which reads the table. CreateSummonOnPosition
            // differs only in also passing the position p.
            Aux_CreateSummonNpc aux = new Aux_CreateSummonNpc(tb);
            entity.Attach(aux);
        }
        [LuaNameSpace]
        public static void CreateSummonOnPosition(long host, Vector3 p, LuaTable tb)
        {
            IModelEntity entity = id_to_entity(host);
            if (entity == null)
            {
                return;
            }
            Aux_CreateSummonNpc aux = new Aux_CreateSummonNpc(tb, p);
            entity.Attach(aux);
        }

        [LuaNameSpace]
        public static void DeleteSummon(long npcId)
        {
            IModelEntity entity = id_to_entity(npcId);
            if (entity != null)
            {
                // Removal goes through the life helper rather than Dispose. If the npc has no
                // Aux_NpcLife, one is attached with argument 0; otherwise the existing one is
                // detached. What each case does to the npc is up to Aux_NpcLife.
                Aux_NpcLife life = entity.GetAttach<Aux_NpcLife>();
                if (life == null)
                {
                    entity.Attach(new Aux_NpcLife(0));
                }
                else
                {
                    entity.Detach(life);
                }
            }
        }

        [LuaNameSpace]
        public static void MoveTo(long entityId, Vector3 pos)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity != null)
            {
                entity.MoveTo(pos);
            }
        }

        [LuaNameSpace]
        public static Vector3 GetPosition(long id)
        {
            // This calls EntityManager.Find directly instead of id_to_entity, so a missing id
            // returns Vector3.zero without logging a warning.
            IModelEntity entity = EntityManager.Find<IModelEntity>(id);
            return null == entity ? Vector3.zero : entity.position;
        }

        /// <summary>
        /// 将英雄directly传送到入口
        /// 会导致坐标的突变
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="entranceId"></param>
        [LuaNameSpace]
        public static void MoveToEntrance(long entity, long entranceId)
        {
            IModelEntity obj = id_to_entity(entity);
            if (obj != null)
            {
                // Teleport_Dll.MoveToEntrance does the placement; here only the entity is
                // resolved.
                Teleport_Dll.MoveToEntrance(obj, entranceId);
            }
        }
        [LuaNameSpace]
        public static void SetOrientation(long entityId, float val)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity != null)
            {
                entity.orientation = val;
            }
        }
        [LuaNameSpace]
        public static float GetOrientation(long entityId)
        {
            IModelEntity entity = id_to_entity(entityId);
            // A missing entity reads as orientation 0.
            return null == entity ? 0 : entity.orientation;
        }

        [LuaNameSpace]
        public static void SetSpeed(long entityId, float val)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity != null)
            {
                entity.speed = val;
            }
        }
        [LuaNameSpace]
        public static void SetRVO(long entityId, float neighborDistance, float timeHorizon, float obstDistance, float timeHorizonObst)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // The avoidance data is created on the first call. Every call then overwrites all four
            // values, so callers must always pass the full set.
            RvoData data = entity.rvo;
            if (data == null)
            {
                entity.rvo = new RvoData();
                data = entity.rvo;
            }
            data.neighborDistance = neighborDistance;
            data.timeHorizon = timeHorizon;
            data.obstDistance = obstDistance;
            data.timeHorizonObst = timeHorizonObst;
        }
        [LuaNameSpace]
        public static void SetNavLayer(long entityId, short val)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            entity.navLayer = val;
        }

        [LuaNameSpace]
        public static void SetRelation(long entityId, int relation)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity != null)
                entity.relation = (Relation)relation;
        }
        [LuaNameSpace]
        public static void SetType(long entityId, int type)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity != null)
                entity.entityType = (EntityType)type;
        }

        [LuaNameSpace]
        public static void SetDetectMode(int mode)
        {
            // This setting is global: it changes EntityManager.detectMode for all entities, not
            // just one.
            EntityManager.detectMode = (DetectMode)mode;
        }
        [LuaNameSpace]
        public static void AutoSkill(long entityId, IAttackSource source)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // The second argument is true. A source that fails to build is flagged through
            // vo.error, and the call stops there.
            AttackVO vo = new AttackVO(source, true);
            if (vo.error) return;
            RpxController controller = entity.runtimeController;
            // The attack is queued in attackCollection before TRIGGER_AUTOSKILL is raised, so the
            // state machine reacting to the trigger already finds it.
            entity.attackCollection.Add(vo);
            controller.GetParam().SetTrigger(AIMachineParameter.TRIGGER_AUTOSKILL);

        }
        [LuaNameSpace]
        public static void ForceSkill(long entityId, IAttackSource source)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            AttackVO vo = new AttackVO(source, true);
            if (vo.error) return;
            // Unlike AutoSkill, nothing is queued and no trigger is set; the attack goes straight
            // to an attached Aux_SkillChangeBody.
            entity.Attach(new Aux_SkillChangeBody(vo));
        }

        [LuaNameSpace]
        public static int GetAuxSkillCount(long id, int skillId)
        {
            IModelEntity entity = id_to_entity(id);
            if (entity == null) return 0;
            // RecycleListVO supplies a pooled list that is released when the using block ends,
            // which still happens when the count is returned inside it.
            using (RecycleListVO<Aux_Skill> pool = new RecycleListVO<Aux_Skill>())
            {
                List<Aux_Skill> list = pool.list;
                entity.GetAttachs(list);
                int count = 0;
                // Counts every attached Aux_Skill whose typeSkillId matches. For example, skills
                // with ids 5, 5 and 7 and a skillId of 5 give 2.
                for (int i = 0; i < list.Count; i++)
                {
                    Aux_Skill skill = list[i];
                    if (skill.typeSkillId == skillId)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        [LuaNameSpace]
        public static void InvalidProperty(long entityId)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // Drops every stored property; SetProperty then sets values one at a time.
            entity.propertyCollection.Clear();
        }

        [LuaNameSpace]
        public static void SetProperty(long entityId, int property, float val)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            entity.propertyCollection.Set(property, val);
        }

        [LuaNameSpace]
        public static void AddEffect(long entityId, string prefab, float due)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            // Effects added without an id get uuid -1, so RemoveEffect(entityId, -1) matches all
            // of them together.
            entity.Attach(new DuetimeFxRenderer(prefab, due) { uuid = -1 });
        }
        [LuaNameSpace]
        public static void AddEffect(long entityId, string prefab, float due, int effId)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            entity.Attach(new DuetimeFxRenderer(prefab, due) { uuid = effId });
        }

        [LuaNameSpace]
        public static void RemoveEffect(long entityId, int effId)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;

            DuetimeFxRenderer[] renderers = entity.GetAttachs<DuetimeFxRenderer>();
            // Every renderer whose uuid matches is detached, not only the first one.
            foreach (DuetimeFxRenderer fx in renderers)
            {
                if (fx.uuid == effId)
                {
                    entity.Detach(fx);
                }
            }
        }

        [LuaNameSpace]
        public static void Create(long id, bool visible = true)
        {
            // The entity is built with navLayer 0 and registered with EntityManager.Add, so later
            // id lookups in this class can find it.
            LuaEntity entity = new LuaEntity { id = id, navLayer = 0, visible = visible };
            EntityManager.Add(entity);
        }

        [LuaNameSpace]
        public static void AddToMap(long entityId)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity == null) return;
            game.ui.MapManager.Add(entity);
        }

        [LuaNameSpace]
        public static void CreateDrops(IDropData data)
        {
            // The creator is started immediately; the drop data is handed over as it is.
            new DropCreator(data).Start();
        }

        [LuaNameSpace]
        public static void PickDrops(long id)
        {
            IModelEntity player;
            // The picker is always SceneCenter.followTarget. If that is not an IModelEntity,
            // nothing happens.
            if ((player = SceneCenter.followTarget as IModelEntity) == null) return;
            IModelEntity drop = EntityManager.Find<IModelEntity>(id);
            if (drop == null) return;
            // The drop is found without a warning, and it is picked only if its data is an
            // Aux_Drop.
            if (drop.data is Aux_Drop)
            {
                Aux_Drop goodsDrop = (Aux_Drop)drop.data;
                goodsDrop.Pick(player);
            }
        }

        //
        // 武侠RPG
        //
        [LuaNameSpace]
        public static void SetMovieLabel(long id, int index)
        {
            IModelEntity entity = id_to_entity(id);
            if (entity == null) return;
            // The index is stored unchanged in missionSymbol.
            entity.missionSymbol = index;
        }
        [LuaNameSpace]
        public static LuaTable GetDialog(long id)
        {
            // Looked up as an ISceneObject so that entities which are not model entities can also
            // provide dialogs.
            ISceneObject entity = id_to_entity<ISceneObject>(id);
            if (entity == null) return null;
            IModelEntity _entity = entity as IModelEntity;
            // A model entity keeps its dialog data as an attachment, while another scene object
            // carries it as a component found with GetComponentInChildren. Lua gets null when
            // neither exists.
            NpcDialogData_Dll data = _entity != null ? _entity.GetAttach<NpcDialogData_Dll>() : entity.GetComponentInChildren<NpcDialogData_Dll>();
            if (data == null) return null;
            return data.GetData();
        }

        [LuaNameSpace]
        public static bool CanTeleportUse(long id)
        {
            IModelEntity player;
            // The player is the camera's follow target; if it is not a model entity, no teleport
            // counts as usable.
            if ((player = SceneCenter.followTarget as IModelEntity) == null) return false;
            ISceneObject entity = id_to_entity<ISceneObject>(id);
            if (entity == null) { Debug.LogError("no teleport"); return false; }
            Teleport_Dll teleport = entity.GetComponentInChildren<Teleport_Dll>();
            // Uses Unity's implicit bool on the component, so a missing or destroyed teleport
            // gives false before IsAvailable is asked.
            return teleport && teleport.IsAvailable(player);
        }
        [LuaNameSpace]
        public static void SetTeleportActive(long id, bool val)
        {
            ISceneObject entity = id_to_entity<ISceneObject>(id);
            if (entity == null) return;
            Teleport_Dll teleport = entity.GetComponentInChildren<Teleport_Dll>();
            // The flag is written only when a teleport component exists in the object's hierarchy.
            if (teleport) teleport.activeValue = val;
        }

        /// <summary>
        /// 获取目标
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="targetType"></param>
        /// <returns></returns>
        [LuaNameSpace]
        public static long GetTarget(long entity, int targetType)
        {
            IModelEntity obj = id_to_entity<IModelEntity>(entity);
            if (obj == null) return 0;
            // The slot value for the requested target type is cast to long; a missing source
            // entity gives 0.
            return (long)obj.targets.GetSlot((TargetType)targetType);

        }

        /// <summary>
        /// 计算掉落物的掉落坐标
        /// </summary>
        /// <param name="dropper"></param>
        /// <param name="horizontalRange"></param>
        /// <param name="src"></param>
        /// <param name="dst"></param>
        [LuaNameSpace]
        public static bool CalcDropPosition(long dropper, Vector2 horizontalRange, out Vector3 src, out Vector3 dst)
        {
            src = Vector3.zero;
            dst = Vector3.zero;
            IModelEntity owner = id_to_entity<IModelEntity>(dropper);
            if (owner == null) return false;
            src = owner.position;
            // Mathf.Lerp clamps its factor to 0..1. For example, a range of (1, 3) with a random
            // value of 0.5 gives a distance of 2.
            float distance = Mathf.Lerp(horizontalRange.x, horizontalRange.y, owner.nextRandom);
            // Continuing the example with a radius of 0.5: border = 2 + 0.5 + 0.5 = 3.
            float border = distance + owner.radius + 0.5f; // 怪物和物品本身的半径，以及0.5的边距。

            // The random value is scaled to degrees. A value of 0.25 gives 90.
            float theta = owner.nextRandom * 360;

            // This first candidate is kept if no passable point is found, or if there is no nav
            // scene at all.
            dst = src + VectorMath.Rotate(Vector3.forward, theta) * border;

            if (owner.navScene != null)
            {
                IPhysicScene m = owner.navScene;
                float test_theta = theta;
                // Runs up to 13 times (i from 0 to 12), turning 30 degrees each time, so 390
                // degrees are covered and the first direction is tested twice. For example, theta
                // 100 tries 100, 130, and so on up to 460.
                for (int i = 0; i <= 12; i++)
                {
                    Vector3 test_vector = src + VectorMath.Rotate(Vector3.forward, test_theta) * border;
                    if (m.GetPassable(test_vector))
                    {
                        // 可能存在的BUG：要丢弃物品的位置是不通的，而周边的位置是通的，则无法确定出位置。(borderb视为通过性检查的精度)
                        dst = test_vector;
                        break;
                    }
                    test_theta += 30;
                }
            }
            // Returns true whenever the dropper exists, even if no passable point was found.
            return true;
        }

        /// <summary>
        /// 解除硬直状态
        /// </summary>
        /// <param name="entityId"></param>
        [LuaNameSpace]
        public static void UnlockStun(long entityId)
        {
            IModelEntity entity = id_to_entity<IModelEntity>(entityId);
            if (entity == null) return;
            // Sets breakFrame to the current frame, which is how the hit collection is told the
            // stun ends now.
            entity.hitCollection.breakFrame = entity.time.frame;
        }

        /// <summary>
        /// 计算entity A与 entity B的距离
        /// </summary>
        /// <param name="ida"></param>
        /// <param name="idb"></param>
        [LuaNameSpace]
        public static float Distance(long ida, long idb)
        {
            IModelEntity a = id_to_entity<IModelEntity>(ida);
            IModelEntity b = id_to_entity<IModelEntity>(idb);

            // Missing entities, or the same id passed twice, give 0.
            if (a == null || b == null || a == b) return 0;
            return a.DistanceTo(b);
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="entityId"></param>
        [LuaNameSpace]
        public static void Dispose(long entityId)
        {
            IModelEntity entity = id_to_entity(entityId);
            if (entity != null)
            {
                entity.Dispose();
            }
        }

        [LuaNameSpace]
        public static void ChangeRenderer(long id, RenderSlot[] slots)
        {
            // ChangeRender is a default-initialised value whose Call does all the work, including
            // resolving the id.
            ChangeRender render = default(ChangeRender);
            render.Call(id, slots);
        }

        /// <summary>
        /// This overload has no LuaNameSpace attribute. It converts the Lua table with
        /// Cast&lt;RenderSlot[]&gt; and then follows the same path.
        /// </summary>
        public static void ChangeRenderer(long id, LuaTable slots)
        {
            ChangeRender render = default(ChangeRender);
            render.Call(id, slots.Cast<RenderSlot[]>());
        }

        [LuaNameSpace]
        public static void CreateNpcInstance(long id)
        {
            NpcInstance_Dll target;
            // The instance is looked up by id rather than through EntityManager. A miss logs the
            // id as at least eight hex digits ({0:X8}, so 255 prints as 000000FF).
            if (!NpcInstance_Dll.TryGetInstance(id, out target))
            {
                GlobalLogger.Warn(string.Format("npc instance {0:X8} lost", id));
                return;
            }
            target.Make();
        }


        [LuaNameSpace]
        public static void SetOperationMode(long id, int val)
        {
            IModelEntity entity = id_to_entity<IModelEntity>(id);
            if (entity == null) return;
            // The mode is stored as the OPERATE_MODE int parameter on the runtime controller,
            // where the state machine can read it.
            entity.runtimeController.GetParam().SetInt(AIMachineParameter.OPERATE_MODE, val);
        }
        [LuaNameSpace]
        public static int GetOperationMode(long id)
        {
            IModelEntity entity = id_to_entity<IModelEntity>(id);
            // Reads the same OPERATE_MODE parameter back; a missing entity gives 0.
            return entity == null ? 0 : entity.runtimeController.GetParam().GetInt(AIMachineParameter.OPERATE_MODE);
        }
    }
}
