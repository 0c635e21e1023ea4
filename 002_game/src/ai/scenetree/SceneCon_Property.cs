/*
 * Condition node that compares one numeric property of a chosen entity against a threshold.
 * OnStart picks the entity: the host, the scene's follow target, or one of the host's targets.
 * While running, OnUpdate calls check on every call, optionally as a fraction of the matching max
 * property, and maps the result to Success or Failure.
 */
using System;
using game.ai.entity;
using game.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.enumeration;
using pure.utils.mathTools;
using pure.utils.tween;

namespace game.ai.scenetree
{
    public sealed class SceneCon_Property:SceneActBase
    {
        public PropertySource sourceType;
        public TargetType target;
        public int property ;        
        public ValueCompareType compare;
        public float value ;
        public bool isPercent;

        public bool debug;
        public bool useDebug;

        class Context : BTContext
        {
            internal IModelEntity target;
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            switch (sourceType)
            {
                case PropertySource.Self:
                    ctx.target = input.host;
                    break;  
                case PropertySource.Host:
                    // Here Host means the scene's follow target, cast with as. A follow target of
                    // another type leaves the target null, and the node fails.
                    ctx.target = SceneCenter.followTarget as IModelEntity;
                    break;
                case PropertySource.Target:
                    ctx.target = input.host.targets.Get(target);
                    break;
                default:
                    // An enum value outside the three handled sources throws instead of picking a
                    // target.
                    throw new ArgumentOutOfRangeException();
            }
            // A missing target sets FAILURE. OnUpdate then returns Failure on every call without
            // reading any property.
            ctx.status= ctx.target!=null?CompStatus.RUNING:CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                // The property is read fresh on every update while RUNING, so the result follows
                // live changes.
                return check(ctx)?BehaviorStatus.Success:BehaviorStatus.Failure;
            }
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }

        bool check(Context ctx)
        {
            var v = ctx.target.propertyCollection.Get(property);
            if (isPercent)
            {
                var maxProp = pure.database.config.PropertyData.GetMaxProperty(property);
                var max = ctx.target.propertyCollection.Get(maxProp);
                // A NaN or near-zero max is replaced by 1. So v = 30 with max 120 gives 0.25,
                // while with max 0 v stays 30.
                if (float.IsNaN(max) || max < 0.01f)
                {
                    max = 1;
                }
                v = v / max;
            }
            
            var match = v.Compare(value, compare);
            return match;
        }


    }
}
