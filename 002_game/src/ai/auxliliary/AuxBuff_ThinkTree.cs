/*
 * Swaps in a personality tree for a timed buff. OnEnter loads the tree from its asset and, only if
 * that succeeds, clears the current target and adds the buff to the entity's thinkCollection.
 * OnExit removes it and clears the target again.
 */
using game.ai.entity;
using game.ai.personality;
using pure.assetdb;
namespace game.ai.auxliliary
{
    public class AuxBuff_ThinkTree : TimeoutAuxiliary,IAuxBuff
    {
        public long buffId {get; private set;}

        public ThinkPhase phase {get;private set;}

        public PersonalityRoot tree {get {return _root;}}
        private readonly string _asset;
        private PersonalityRoot _root;

        public AuxBuff_ThinkTree(long id,double due,ThinkPhase p,string asset)
        :base(due)
        {
            buffId = id;
            phase = p;
            _asset = asset;
        }

        protected override void OnEnter()
        {
            if(TreeFileUtils.TryGet(_asset,out _root))
            {
                clear_target();
                entity.thinkCollection.Add(this);
            }
        }

        private void clear_target()
        {
            entity.targets.Set(TargetType.Current, null);
        }

        protected override void OnExit()
        {
            // The target is cleared only if the buff was in the collection, so a failed load
            // leaves the target alone on exit.
            if(entity.thinkCollection.Remove(this))
            {
                clear_target();
            }
            base.OnExit();
        }
    }
}
