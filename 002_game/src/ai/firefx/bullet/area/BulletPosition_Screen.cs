/*
 * Puts a bullet's start and/or destination at the world point under a fixed screen location.
 * screen holds fractions of the screen size, so (0.5, 0.5) is the centre. The point comes from a
 * raycast into the host's navigation scene when there is one, and from the camera's
 * ScreenToWorldPoint otherwise. With no camera the action fails.
 */
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.physic;
using UnityEngine;

namespace game.ai.firefx.bullet.area
{
    /// <summary>
    /// 位置类型：点击屏幕
    /// </summary>
    public sealed class BulletPosition_Screen : BulletAction
    {
        public Vector2 screen;
        public BulletCalcMode calcMode;

        protected override void OnStart(BulletInput input, BulletOutput output)
        {
            // Example: on a 1920x1080 screen, screen (0.25, 0.5) gives the pixel (480, 540).
            var hit = new Vector2(Screen.width * screen.x, Screen.height * screen.y);
            Camera cam = game.manager.SceneCenter.mainCamera;
            // Falls back to Camera.main. The Unity boolean check below also treats a destroyed
            // camera as missing.
            if (cam == null) cam = Camera.main;
            var ctx = GetContext<pure.behavior.DefaultContext>(input);
            if (!cam)
            {
                ctx.status = pure.database.structure.tree.CompStatus.FAILURE;
                return;
            }

            var phy_scene = input.host.navScene ?? null;
            Vector3 end;
            if (phy_scene != null)
            {
                var ray = cam.ScreenPointToRay(hit);
                // The hit flag is discarded, so end holds whatever Raycast writes to it.
                phy_scene.Raycast(ray, out end, out _);
            }
            else
            {
                // hit carries no depth, so the z passed is 0. Unity reads z as the distance from
                // the camera, so a perspective camera returns its own position.
                end = cam.ScreenToWorldPoint(hit);
            }

            var bullet = input.bullet;
            if ((calcMode & BulletCalcMode.CalcStart) != 0)
            {
                bullet.MoveTo(end);
            }

            if ((calcMode & BulletCalcMode.CalcEnd) != 0)
            {
                bullet.destinty = end;
            }

            ctx.status = pure.database.structure.tree.CompStatus.COMPLETE;
        }


        /// <summary>
        /// Failure here only comes from the missing-camera exit in OnStart.
        /// </summary>
        protected override pure.behavior.BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
        {
            var context = GetContext<pure.behavior.DefaultContext>(input);
            return context.status == pure.database.structure.tree.CompStatus.COMPLETE
                ? pure.behavior.BehaviorStatus.Success
                : pure.behavior.BehaviorStatus.Failure;
        }
    }
}
