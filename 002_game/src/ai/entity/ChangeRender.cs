/*
 * Applies render slot changes received for an entity found by id; an unknown id logs a warning and
 * returns. Each slot's display kind picks the target. Aux stores the slot by bone inside the main
 * part. Bone replaces that bone's main slot. Main and Instance replace the main part's main slot.
 * Animation sets the WeaponMode animator integer from prefab.m3. None is skipped.
 */
using game.ai.entity.avatar;
using game.manager;
using pure.utils.animation;
using pure.utils.debug;

namespace game.ai.entity
{
    public struct ChangeRender
    {
        public void Call(long id, RenderSlot[] slots)
        {
            var entity = EntityManager.Find<IModelEntity>(id);
            if (entity == null)
            {
                GlobalLogger.Warn($"entity {id} lost");
                return;
            }


            var col = entity.renderCollection;
            foreach (var each in slots)
            {
                var slot = each;
                switch ((RenderDisplay) slot.display)
                {
                    case RenderDisplay.DisplayNone:
                        break;
                    case RenderDisplay.DisplayAux:
                        var part = col[RoleBone.Main];
                        part[slot.bone] = slot;
                        break;
                    case RenderDisplay.DisplayBone:
                        var bonePart = col[slot.bone];
                        bonePart.main = slot;
                        break;
                    case RenderDisplay.DisplayMain:
                        var mainPart = col[RoleBone.Main];
                        mainPart.main = slot;
                        break;
                    case RenderDisplay.DisplayAnimation:
                        // The float m3 is truncated toward zero when cast to int.
                        var parameter = (int) slot.prefab.m3;
                        var job = new AnimatorSetJob();
                        job.SetInt(entity, AnimatorType.WeaponMode, parameter);
                        break;
                    case RenderDisplay.DisplayInstance:
                        var instancePart = col[RoleBone.Main];
                        instancePart.main = slot;
                        break;
                    default:
                        // An unknown display value throws partway through the loop, after earlier
                        // slots have already been applied.
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }
    }
}
