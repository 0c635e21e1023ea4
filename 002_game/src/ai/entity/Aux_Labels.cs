/*
 * Keeps track of which HUD label components have been attached to one entity, and attaches or
 * removes them as a group. AddLabel turns the type bits of each styled label entry into
 * attachments, one per bit not already recorded in _added. Clear detaches every component whose
 * bit was recorded and then resets the record. SetEntity must run first, because both methods act
 * on the entity it stores.
 */
using pure.entity.interfaces;
using pure.stateMachine.interfaces;

namespace game.ai.entity
{
    /// <summary>
    ///  实体上的标签
    /// </summary>
    class Aux_Labels : IAuxiliary
    {
        private IModelEntity _entity;
        /// <summary>
        /// Union of every label type already handled. A bit here blocks a second attachment of that
        /// kind and tells Clear which component types to detach.
        /// </summary>
        mono.data.npc.NpcLabelType _added;
        /// <summary>
        /// 添加标签
        /// </summary>
        /// <param name="labels"></param>
        public void AddLabel(System.Collections.Generic.IList<mono.data.npc.NpcLabel> labels)
        {
            // Working copy of the bits that grows inside the loop, so a duplicate type later in
            // the same list is skipped too. Example: entries HudBlood|Mission then HudBlood attach
            // one HpBar and one MovieClip, and _added becomes HudBlood|Mission.
            var tag = _added;
            for (int i = 0; i < labels.Count; ++i)
            {
                var label = labels[i];
                // Entries whose style tests false attach nothing and add no bits, so a later entry
                // of the same type can still attach.
                if (!label.style)
                    continue;
                if ((label.type & mono.data.npc.NpcLabelType.HudBlood) != 0 && (tag & mono.data.npc.NpcLabelType.HudBlood) == 0)
                {
                    _entity.Attach<AuxLabel_HpBar>(new AuxLabel_HpBar(label.style));
                }
                if ((label.type & mono.data.npc.NpcLabelType.MouseOverHud) != 0 && (tag & mono.data.npc.NpcLabelType.MouseOverHud) == 0)
                {
                    _entity.Attach<AuxLabel_MouseOver>(new AuxLabel_MouseOver(label.style));
                }
                if ((label.type & mono.data.npc.NpcLabelType.Mission) != 0 && (tag & mono.data.npc.NpcLabelType.Mission) == 0)
                {
                    _entity.Attach<AuxLabel_MovieClip>(new AuxLabel_MovieClip(label.style));
                }
                if ((label.type & mono.data.npc.NpcLabelType.AttackFocus) != 0 && (tag & mono.data.npc.NpcLabelType.AttackFocus) == 0)
                {
                    _entity.Attach(new game.ai.auxliliary.Aux_AttackFocus(label.style));
                }
                if ((label.type & mono.data.npc.NpcLabelType.Any) != 0 && (tag & mono.data.npc.NpcLabelType.Any) == 0)
                {
                    _entity.Attach(new AuxLabel_Any(label.style));
                }
                // Every type bit of the entry is recorded, including bits that map to no
                // attachment in this loop.
                tag |= label.type;

            }
            _added = tag;
        }

        /// <summary>
        /// 清空标签
        /// </summary>
        public void Clear()
        {
            if ((_added & mono.data.npc.NpcLabelType.HudBlood) != 0)
                _entity.DetachAll<AuxLabel_HpBar>();
            if ((_added & mono.data.npc.NpcLabelType.MouseOverHud) != 0)
                _entity.DetachAll<AuxLabel_MouseOver>();
            if ((_added & mono.data.npc.NpcLabelType.Mission) != 0)
                _entity.DetachAll<AuxLabel_MovieClip>();
            if ((_added & mono.data.npc.NpcLabelType.AttackFocus) != 0)
                _entity.DetachAll<game.ai.auxliliary.Aux_AttackFocus>();
            if ((_added & mono.data.npc.NpcLabelType.EnterAttackSymbol) != 0)
                _entity.DetachAll<AuxLabel_EnterAttack>();
            if ((_added & mono.data.npc.NpcLabelType.Any) != 0)
                _entity.DetachAll<AuxLabel_Any>();
            // Resetting lets the next AddLabel attach each kind again.
            _added = 0;
        }

        public void SetEntity(pure.stateMachine.interfaces.IEntity entity)
        {
            _entity = (IModelEntity)entity;
        }

        public void Enter()
        {
        }

        public void Exit()
        {
        }
    }
}
