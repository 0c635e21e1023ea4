/*
 * Turns a Fire operation from input into a queued attack. OnUpdate calls pick while the context is
 * running. pick checks the lock, the interval and any already queued attack, then gets the skill
 * for the operation and fills in its target or position by locate mode. It adds the skill to
 * attackCollection, stamps ctx.time and calls EnterAttacking on Aux_Host data. With StopAsSkillGet
 * the action completes after the first queued attack; with TryAsNoSkill it keeps running and
 * queues more as input allows.
 */
using System;
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.machine.vo;
using game.lua;
using game.mono.data;
using game.physic;
using pure.utils.input;
using pure.stateMachine.machine;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.mathTools;
using UnityEngine;


namespace game.ai.machine.action.host
{

    /// <summary>
    /// 获取技能
    /// 填充技能位置信息
    /// 推入技能队列
    /// </summary>
    public sealed class HostAct_IOAttack : CpxAction
    {

        private sealed class Context : RpxContext
        {
            internal double time;
        }

        public enum Mode
        {
            /// <summary>
            /// Completes the action once an attack has been queued.
            /// </summary>
            StopAsSkillGet,
            /// <summary>
            /// Keeps running after queuing, so later Fire input can queue further attacks.
            /// </summary>
            TryAsNoSkill,
        }

        public Mode mode;
        public float interval;
        


        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.status = CompStatus.RUNING;
            // Zero lets the first pick pass the interval test whenever now is at least interval.
            ctx.time = 0;
        }
        
        
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            var model = input.GetEntity<IModelEntity>();
            if (ctx.status == CompStatus.RUNING)
            {
                pick(ctx, model, input.now);
            }
            return ctx.status.Get();
        }

        /// <summary>
        /// Chooses the aim point in priority order. First comes the Move operation's world point,
        /// which also turns the model, then a non-zero world point on the fire operation, then a
        /// point straight ahead. Example: with maxRange 0.5 the fallback point is 1 unit in front,
        /// and with maxRange 8 it is 8 units.
        /// </summary>
        private static void fetch_entity_position(IModelEntity model, AttackVO vo, ref OperationVO info)
        {
            if (model.operation.TryGet(OperationCode.Move, out OperationVO io))
            {
                // 当移动操作时强制朝向移动方向射击
                vo.position = io.world;
                model.LookAt(io.world);
            }
            else if (info.world != Vector3.zero)
            {
                vo.position = info.world;
            }
            else
            {
                vo.position = model.position + VectorMath.Rotate(Vector3.forward, model.orientation) * Math.Max(vo.maxRange, 1);
            }
        }

        private static bool is_attack_empty(IModelEntity model)
        {
            var collection = model.attackCollection;
            // Empty means no current attack and no queued attack that is ready, so an unready
            // queued attack still counts as empty.
            return collection.current == null && (collection.next == null || !collection.next.ready);
        }
        
        /// <summary>
        /// The interval applies only while an attack is current or a ready one is queued. With
        /// nothing pending, a pick goes through at once. The timer restarts only when pick queues
        /// an attack.
        /// </summary>
        private bool check_interval(Context ctx, IModelEntity model, double now)
        {
            if (!is_attack_empty(model) && now - ctx.time < interval) {
                return false;
            }
            return true;
        }

        private static bool get_target(IModelEntity self, out IModelEntity en)
        {
            // Only the HostFocus target counts, and only while it is active.
            var t = self.targets.Get(TargetType.HostFocus);
            if (t != null && t.active)
            {
                
                en = t;
                return true;
            }
            en = null;
            return false;
        }
        
        private void pick(Context ctx, IModelEntity model, double now)
        {
            if (model.attackCollection.locked) return;
            if (!check_interval(ctx, model, now)) return;
            
            if (!model.operation.TryGet(OperationCode.Fire, out OperationVO ioa)) return;
            
            var next = model.attackCollection.next;
            // A queued attack is replaced only when it is not ready, uses another slot and no
            // LocateEnd operation is present.
            if (next != null)
            {
                // 不覆盖就技能
                if (next.ready) return;
                // 不覆盖同一施法键
                if (next.slot == ioa.slot) return;
                // 如果技能已经是锁定释放状态,则无法覆盖
                if (model.operation.TryGet(OperationCode.LocateEnd, out OperationVO io2)) return;
            }
            // 获取技能
            if (!BridgeSkillUtils.TryGetSkillByIO(ioa, out var atc)) return;
            // Position firing is the default; AutoLock switches to Target only when a focus target
            // is found.
            atc.type = FireLocation.AssignPosition;
            switch (atc.locateMode)
            {
                case SkillLocateMode.FaceTo:
                    // 确定为立即释放
                    atc.MarkReady();
                    // 取得朝向,未填充
                    fetch_entity_position(model, atc, ref ioa);
                    break;
                case SkillLocateMode.AutoLock:
                    atc.MarkReady();
                    if (get_target(model, out IModelEntity en))
                    {
                        atc.position = en.position;
                        atc.target = en;
                        atc.type = FireLocation.Target;
                    }
                    else
                    {
                        fetch_entity_position(model, atc, ref ioa);
                    }
                    break;
                // Manual locate is neither marked ready nor given a position here. It enters the
                // queue unready, so a later pick on another slot can replace it.
                case SkillLocateMode.ManualLocate:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            atc.slot = ioa.slot;
            // 填充到技能队列
            model.attackCollection.Add(atc);
            ctx.time = now;
            var aux = model.data as Aux_Host;
            aux?.EnterAttacking();
            if (mode == Mode.StopAsSkillGet) {
                ctx.status = CompStatus.COMPLETE;
            }
        }
    }
}
