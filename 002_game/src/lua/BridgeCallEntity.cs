/*
 * Lets Lua scripts drive game entities by numeric id, through static methods exported with XLua's
 * LuaCallCSharp. Almost every method first resolves the id through EntityManager, usually via
 * id_to_entity. When the id is missing, the method returns early or gives back a default (0,
 * false, Vector3.zero or null) instead of dereferencing null. The methods do their work in three
 * ways: attaching Aux_* or renderer objects to the entity, setting entity fields and collections
 * directly, or writing parameters and triggers into the entity's runtimeController. The four
 * public static fields are plain values exposed to Lua, and no method here reads or writes them.
 */
using System;
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.machine;
using game.ai.machine.vo;
using game.ai.scenetree;
using game.manager;
using game.mono.data;
using game.physic;
using pure.assetdb;
using pure.lua;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;
using XLua;
using IAttackSource = game.ai.machine.vo.IAttackSource;

namespace game.lua {
    [LuaCallCSharp]
    [LuaNameSpace]
    public static class BridgeCallEntity {
        /// <summary>
        /// Shared values exposed to Lua. Nothing in this class assigns or reads these fields, so
        /// their meaning comes from whoever sets them.
        /// </summary>
        [LuaNameSpace]
        public static long hostId;
        [LuaNameSpace]
        public static int heroId;
        [LuaNameSpace]
        public static int careerId;
        [LuaNameSpace]
        public static int gender;

        /// <summary>
        /// Shortcut used by most bridge methods. It resolves the id as an IModelEntity, so an id
        /// that belongs to another kind of entity comes back null and also logs the not-found
        /// warning.
        /// </summary>
        static IModelEntity id_to_entity(long entityId) {
            return id_to_entity<IModelEntity>(entityId);
        }

        /// <summary>
        /// Returns the entity of type T, or logs a warning with the id in hexadecimal and returns
        /// null (id 255 prints as "FF"). Every caller must null-check the result before using it.
        /// </summary>
        static T id_to_entity<T>(long entityId) where T : class, IEntity {
            var entity = EntityManager.Find<T>(entityId);
            if (entity == null) {
                GlobalLogger.Warn(string.Format("entity : {0:X} is not find", entityId));
                return null;
            }
            return entity;
        }

        [LuaNameSpace]
        public static void InitEntityMode(long entityId, int mode, double time) {
            var entity = id_to_entity(entityId);
            if (entity == null) {
                return;
            }
            var m = (ActionMode)mode;
            if (m == ActionMode.Dead) {
                entity.visible = false;
            }
            entity.mode = m;
            var aux = entity.data;
            if (aux == null) {
                return;
            }
            aux.SetModeTime(m, time);
        }
        [LuaNameSpace]
        public static void PlaySceneAct(long entityId, int mode, LuaFunction callback) {
            var entity = id_to_entity(entityId);
            if (entity == null) {
                if (callback != null) {
                    callback.Action(false);
                }
                return;
            }
            var type = (ActionType)mode;
            var aux = new Aux_RunTree(type, callback);
            entity.Attach(aux);
        }
        [LuaNameSpace]
        public static void SetMode(long entityId, int mode) {
            var entity = id_to_entity(entityId);
            if (entity != null)
                entity.mode = (ActionMode)mode;
        }
        [LuaNameSpace]
        public static int GetMode(long entityId) {
            var entity = id_to_entity(entityId);
            return entity != null ? (int)entity.mode : 0;
        }
        [LuaNameSpace]
        public static double GetModeTime(long id, int mode) {
            var entity = id_to_entity(id);
            if (entity == null) //it's ok
                return 0;
            if (entity.data == null) {
                return 0;
            }
            return entity.data.GetModeTime((ActionMode)mode);
        }
        [LuaNameSpace]
        public static void SetModeTime(long id, int mode, double time) {
            var entity = id_to_entity(id);
            if (entity == null) {
                return;
            }
            if (entity.data == null) {
                return;
            }
            entity.data.SetModeTime((ActionMode)mode, time);
        }
        [LuaNameSpace]
        public static void SetInteractive(long entityId, bool val) {
            var entity = id_to_entity(entityId);
            if (entity != null)
                entity.interactive = val;
        }
        [LuaNameSpace]
        public static bool GetInteractive(long entityId) {
            var entity = id_to_entity(entityId);
            return entity != null && entity.interactive;
        }
        [LuaNameSpace]
        public static void ChangeState(long entityId, LuaTable tb, int layer) {
            var controller = id_to_entity(entityId);
            if (controller == null) {
                return;
            }
            string stateName;
            if (!tb.TryGet("stateName", out stateName)) {
                GlobalLogger.Log("changeState, no stateName found");
                return;
            }
            controller.ChangeState(stateName, layer, tb);
        }
        [LuaNameSpace]
        public static int GetAnimatorHash(string name) {
            return AnimatorType.GetHash(name);
        }
        [LuaNameSpace]
        public static void SetAnimator(long id, int name, int type, float val) {
            var entity = id_to_entity(id);
            if (entity != null) {
                var t = (AnimatorControllerParameterType)type;
                new AnimatorSetJob().Call(entity, name, t, val);
            }
        }
        [LuaNameSpace]
        public static void PlayAnimQueue(long entityId, ai.machine.vo.AnimVO[] voList) {
            var entity = id_to_entity(entityId);
            if (entity == null) {
                return;
            }
            entity.Attach(new Aux_AnimQueue(voList));
        }
        [LuaNameSpace]
        public static void CreateMachine(long entityId, string machine) {
            var target = id_to_entity(entityId);
            if (target == null) {
                return;
            }
            CpxController controller;
            if (!MachineFileUtils.TryGet(machine, out controller)) {
                GlobalLogger.Error(string.Format("machine {0} not found", machine));
                return;
            }
            target.runtimeController.ChangeSource(controller);
        }
        [LuaNameSpace]
        public static void CreateSummon(long host, LuaTable tb) {
            var sender = id_to_entity(host);
            if (sender == null) {
                return;
            }
            var aux = new Aux_CreateSummonNpc(tb);
            sender.Attach(aux);
        }
        [LuaNameSpace]
        public static void CreateSummonOnPosition(long host, Vector3 p, LuaTable tb) {
            var sender = id_to_entity(host);
            if (sender == null) {
                return;
            }
            var aux = new Aux_CreateSummonNpc(tb, p);
            sender.Attach(aux);
        }
        [LuaNameSpace]
        public static void DeleteSummon(long npcId) {
            var target = id_to_entity(npcId);
            if (target != null) {
                var aux = target.GetAttach<Aux_NpcLife>();
                if (aux == null) {
                    target.Attach(new Aux_NpcLife(0));
                } else {
                    target.Detach(aux);
                }
            }
        }
        [LuaNameSpace]
        public static void MoveTo(long entityId, Vector3 pos) {
            var entity = id_to_entity(entityId);
            if (entity != null) {
                entity.MoveTo(pos);
            }
        }
        [LuaNameSpace]
        public static Vector3 GetPosition(long id) {
            var entity = EntityManager.Find<IModelEntity>(id);
            return entity == null ? Vector3.zero : entity.position;
        }
        [LuaNameSpace]
        public static void MoveToEntrance(long entity, long entranceId) {
            var src = id_to_entity(entity);
            if (src != null) {
                mono.mono.Teleport_Dll.MoveToEntrance(src, entranceId);
            }
        }
        [LuaNameSpace]
        public static void SetOrientation(long entityId, float val) {
            var entity = id_to_entity(entityId);
            if (entity != null) {
                entity.orientation = val;
            }
        }
        [LuaNameSpace]
        public static float GetOrientation(long entityId) {
            var entity = id_to_entity(entityId);
            return entity == null ? 0 : entity.orientation;
        }
        [LuaNameSpace]
        public static void SetSpeed(long entityId, float val) {
            var target = id_to_entity(entityId);
            if (target != null) {
                target.speed = val;
            }
        }
        [LuaNameSpace]
        public static void SetRVO(long entityId, float neighborDistance, float timeHorizon, float obstDistance, float timeHorizonObst) {
            var entity = id_to_entity(entityId);
            if (entity == null) {
                return;
            }
            var rvo = entity.rvo;
            if (rvo == null) {
                entity.rvo = new RvoData();
                rvo = entity.rvo;
            }
            rvo.neighborDistance = neighborDistance;
            rvo.timeHorizon = timeHorizon;
            rvo.obstDistance = obstDistance;
            rvo.timeHorizonObst = timeHorizonObst;
        }
        [LuaNameSpace]
        public static void SetNavLayer(long entityId, short val) {
            var entity = id_to_entity(entityId);
            if (entity == null) {
                return;
            }
            entity.navLayer = val;
        }
        [LuaNameSpace]
        public static void SetRelation(long entityId, int relation) {
            var entity = id_to_entity(entityId);
            if (entity != null)
                entity.relation = (Relation)relation;
        }
        [LuaNameSpace]
        public static void SetType(long entityId, int type) {
            var entity = id_to_entity(entityId);
            if (entity != null)
                entity.entityType = (EntityType)type;
        }
        [LuaNameSpace]
        public static void SetDetectMode(int mode) {
            EntityManager.detectMode = (DetectMode)mode;
        }
        [LuaNameSpace]
        public static void AutoSkill(long entityId, IAttackSource source) {
            var controller = id_to_entity(entityId);
            if (controller == null) {
                return;
            }
            var vo = new AttackVO(source, true);
            if (vo.error) {
                return;
            }
            var r = controller.runtimeController;
            controller.attackCollection.Add(vo);
            r.GetParam().SetTrigger(AIMachineParameter.TRIGGER_AUTOSKILL);
        }
        [LuaNameSpace]
        public static void ForceSkill(long entityId, IAttackSource source) {
            var controller = id_to_entity(entityId);
            if (controller == null) {
                return;
            }
            var vo = new AttackVO(source, true);
            if (vo.error) {
                return;
            }
            controller.Attach(new Aux_SkillChangeBody(vo));
        }
        [LuaNameSpace]
        public static int GetAuxSkillCount(long id, int skillId) {
            var controller = id_to_entity(id);
            if (controller == null) {
                return 0;
            }
            using (var bi = new RecycleListVO<Aux_Skill>()) {
                var list = bi.list;
                controller.GetAttachs(list);
                var cnt = 0;
                for (var i = 0; i < list.Count; i++) {
                    var skill = list[i];
                    if (skill.typeSkillId == skillId) {
                        ++cnt;
                    }
                }
                return cnt;
            }
        }
        [LuaNameSpace]
        public static void InvalidProperty(long entityId) {
            var entity = id_to_entity(entityId);
            if (entity == null) {
                return;
            }
            entity.propertyCollection.Clear();
        }
        [LuaNameSpace]
        public static void SetProperty(long entityId, int property, float val) {
            var controller = id_to_entity(entityId);
            if (controller == null) {
                return;
            }
            controller.propertyCollection.Set(property, val);
        }
        [LuaNameSpace]
        public static void AddEffect(long entityId, string prefab, float due) {
            var entity = id_to_entity(entityId);
            if (entity == null) {
                return;
            }
            entity.Attach(new DuetimeFxRenderer(prefab, due) { uuid = -1 });
        }

        [LuaNameSpace]
        public static void AddEffect(long entityId, string prefab, float due, int effId) {
            var entity = id_to_entity(entityId);
            if (entity == null) {
                return;
            }
            entity.Attach(new DuetimeFxRenderer(prefab, due) { uuid = effId });
        }

        [LuaNameSpace]
        public static void RemoveEffect(long entityId, int effId) {
            var entity = id_to_entity(entityId);
            if (entity == null) {
                return;
            }
            var aux = entity.GetAttachs<DuetimeFxRenderer>();
            foreach (var one in aux) {
                if (one.uuid == effId) {
                    entity.Detach(one);
                }
            }
        }
        [LuaNameSpace]
        public static void Create(long id, bool visible = true) {
            var e = new LuaEntity {
                id = id,
                navLayer = 0,
                visible = visible
            };
            EntityManager.Add(e);
        }
        [LuaNameSpace]
        public static void AddToMap(long entityId) {
            var  e = id_to_entity(entityId);
            if (e == null) {
                return;
            }
            ui.MapManager.Add(e);
        }
        [LuaNameSpace]
        public static void CreateDrops(IDropData data) {
            new DropCreator(data).Start();
        }

        [LuaNameSpace]
        public static void PickDrops(long id) {
            IModelEntity src;
            if ((src = SceneCenter.followTarget as IModelEntity) == null) return;
            var target = EntityManager.Find<IModelEntity>(id);
            if (target == null) return;
            if (target.data is Aux_Drop) {
                var aux = (Aux_Drop)target.data;
                aux.Pick(src);
            }
        }

        [LuaNameSpace]
        public static void SetMovieLabel(long id, int index) {
            var entity = id_to_entity(id);
            if (entity == null) {
                return;
            }
            entity.missionSymbol = index;
        }

        [LuaNameSpace]
        public static LuaTable GetDialog(long id) {
            var entity = id_to_entity<ISceneObject>(id);
            if (entity == null) {
                return null;
            }
            var m = entity as IModelEntity;
            var dialog = m!=null ? m.GetAttach<mono.ai.NpcDialogData_Dll>() : entity.GetComponentInChildren<mono.ai.NpcDialogData_Dll>();
            return dialog != null ? dialog.GetData() : null;
        }
        [LuaNameSpace]
        public static bool CanTeleportUse(long id) {
            IModelEntity src;
            if ((src = SceneCenter.followTarget as IModelEntity) == null) return false;
            var dst = id_to_entity<ISceneObject>(id);
            if (dst == null) {
                Debug.LogError("no teleport");
                return false;
            }
            var teleport = dst.GetComponentInChildren<mono.mono.Teleport_Dll>();
            return teleport && teleport.IsAvailable(src);
        }

        [LuaNameSpace]
        public static void SetTeleportActive(long id, bool val) {
            var entity = id_to_entity<ISceneObject>(id);
            if (entity == null) {
                return;
            }
            var teleport = entity.GetComponentInChildren<mono.mono.Teleport_Dll>();
            if (teleport) teleport.activeValue = val;
        }
        [LuaNameSpace]
        public static long GetTarget(long entity, int targetType) {
            var controller = id_to_entity(entity);
            if (controller == null) {
                return 0;
            }
            return (long)controller.targets.GetSlot((TargetType)targetType);
        }
        [LuaNameSpace]
        public static bool CalcDropPosition(long dropper, Vector2 horizontalRange, out Vector3 src, out Vector3 dst) {
            src = Vector3.zero;
            dst = Vector3.zero;
            var e = id_to_entity(dropper);
            if (e == null) {
                return false;
            }
            src = e.position;
            // nextRandom is read twice, once here for the radius and once below for the angle.
            var radius = Mathf.Lerp(horizontalRange.x, horizontalRange.y, e.nextRandom);
            var distance = radius + e.radius + 0.5f;
            var from = e.nextRandom * 360;
            dst = src + VectorMath.Rotate(Vector3.forward, from) * distance;
            if (e.navScene != null) {
                var nav = e.navScene;
                var f = from;
                // The loop runs for i from 0 to 12 inclusive, so a start of 90 degrees tries 90,
                // 120 and so on up to 450, which points the same way as 90.
                for (var i = 0;i <= 12;i++) {
                    var dp = src + VectorMath.Rotate(Vector3.forward, f) * distance;
                    if (nav.GetPassable(dp)) {
                        dst = dp;
                        break;
                    }
                    f += 30;
                }
            }
            return true;
        }
        [LuaNameSpace]
        public static void UnlockStun(long entityId) {
            var entity = id_to_entity(entityId);
            if (entity == null) {
                return;
            }
            entity.hitCollection.breakFrame = entity.time.frame;
        }

        [LuaNameSpace]
        public static float Distance(long ida, long idb) {
            var ea = id_to_entity(ida);
            var eb = id_to_entity(idb);
            return ea == null || eb == null || ReferenceEquals(ea, eb) ? 0 : ea.DistanceTo(eb);
        }

        [LuaNameSpace]
        public static void Dispose(long entityId) {
            var src = id_to_entity(entityId);
            if (src != null) {
                src.Dispose();
            }
        }

        [LuaNameSpace]
        public static void ChangeRenderer(long id, ai.entity.avatar.RenderSlot[] slots) {
            new ChangeRender().Call(id, slots);
        }
        /// <summary>
        /// Overload without LuaNameSpace that converts a Lua table to a RenderSlot array with Cast
        /// before the same call.
        /// </summary>
        public static void ChangeRenderer(long id, LuaTable slots) {
            new ChangeRender().Call(id, slots.Cast<ai.entity.avatar.RenderSlot[]>());
        }

        [LuaNameSpace]
        public static void CreateNpcInstance(long id) {
            mono.data.npc.NpcInstance_Dll ni;
            if (!mono.data.npc.NpcInstance_Dll.TryGetInstance(id, out ni)) {
                GlobalLogger.Warn(string.Format("npc instance {0:X8} lost", id));
                return;
            }
            ni.Make();
        }

        #region dungeon effect
        [LuaNameSpace]
        public static void SetOperationMode(long id, int val) {
            var entity = id_to_entity(id);
            if (entity == null) return;
            entity.runtimeController.GetParam().SetInt(AIMachineParameter.OPERATE_MODE, val);
        }
        [LuaNameSpace]
        public static int GetOperationMode(long id) {
            var entity = id_to_entity(id);
            if (entity == null) {
                return 0;
            }
            return entity.runtimeController.GetParam().GetInt(AIMachineParameter.OPERATE_MODE);
        }
        #endregion
    }
}
