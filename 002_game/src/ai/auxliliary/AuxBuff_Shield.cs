/*
 * Runs a LightShield as a timed buff. The constructor builds the shield with its renderer, and
 * OnEnter binds it to the entity and its ticker, adds hit proofing and starts it ticking. OnUpdate
 * watches for the shield dying and detaches the buff. If the shield was broken and no other shield
 * with the same buffId remains, OnUpdate fires the all-shields-broken buff phase and removes the
 * buff.
 */
using game.ai.entity;
using game.lua;
using game.mono.data;
using XLua;

namespace game.ai.auxliliary
{
    public class AuxBuff_Shield:TimeoutAuxiliary,IAuxBuff
    {
        public AuxBuff_Shield(long buffId,double due,LuaTable setting)
        :base(due)
        {
            this.buffId = buffId;
            _shield = new LightShield(setting);
            _shield.Attach(new AuxShield_Renderer(setting));
        }

        protected override void OnEnter()
        {
            _shield.host = entity;
            _shield.ticker = entity.ticker;
            _shield.Attach(new AuxShield_HitProof());
            _shield.Initialize();
            _shield.ticker.Add(_shield);
        }

        private void mark_all(IModelEntity broker, game.ai.machine.vo.IAttackSource src)
        {
            if(broker == null)
                return;
            // Counts the shields with this buffId still attached after entity.Detach(this) in
            // OnUpdate. Zero means this was the last one to break.
            int guard = 0;
            foreach (var item in entity.GetAttachs<AuxBuff_Shield>())
            {
                if (item.buffId == buffId)
                {
                    guard++;
                }
            }          
            if (guard == 0)
            {
                BridgeSkillUtils.CallBuff(entity.id, broker.id, firefx.enums.BuffPhase.OnAllLightShieldBroken, src);
                BridgeSkillUtils.RemoveBuff(entity.id,buffId);
            }
        }

        protected override void OnUpdate(double now)
        {
            if(_shield.mode == ActionMode.Dead)
            {
                entity.Detach(this);
                if(_shield != null && _shield.GetBroken(out var broker,out var src))
                {
                    mark_all(broker,src);
                }
                _shield= null;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            if(_shield != null)
            {
                // Marking the shield Dead on exit lets a buff that times out or is removed end its
                // shield too.
                _shield.mode = ActionMode.Dead;
            }
        }


        public long buffId {get; private set;}
        private ILightShield _shield;
    }
}
