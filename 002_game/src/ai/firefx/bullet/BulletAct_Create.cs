/*
 * Attaches a renderer for the configured asset to the bullet and copies the mirror, facing and
 * angle settings onto it in one step, finishing at start so every update reports Success.
 */
using game.ai.firefx.bullet.auxiliary;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;

namespace game.ai.firefx.bullet
{
    public class BulletAct_Create: BulletAction
    {
        public string      asset;
        public bool        mirror;
        public float       mirrorSector;
        public bool        faceCamera;
        public int         supportAngle;
        public float       angleOffset;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            DefaultContext ctx = GetContext<DefaultContext>(input);

            // An empty or null asset skips the renderer, and the action still completes; each
            // start attaches a new BulletRenderer, so running it twice gives the bullet two
            // renderers.
            if (!string.IsNullOrEmpty(asset))
            {
                var att = input.bullet.Attach(new BulletRenderer(asset));
                att.mirror        = mirror;
                att.mirrorSector  = mirrorSector;
                att.faceCamera    = faceCamera;
                att.supportAngle  = supportAngle;
                att.angleOffset   = angleOffset;
            }

            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
