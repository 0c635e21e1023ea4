/*
 * Shows the enter logo on the Top UI layer and waits for its animation. The instance is kept on
 * the entity, so later runs reuse it instead of loading the prefab again.
 */
using System.Collections;
using pure;
using pure.assetdb;
using pure.ui;
using pure.utils.animation;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.UI;

namespace game.entry.prepare
{
    internal class LoginNode_ShowLogo : GameTask
    {
        internal string prefab = "Assets/Res/Prelogin/Panel_SP/EnterLogo.prefab";
        internal float duration = 2.5f;

        internal override IEnumerator Start()
        {
            if (!entity.enterLogo)
            {
                var loader = new PrefabLoader();
                var e = loader.Load(prefab, AssetLife.KeepForever);
                while (e.MoveNext()) yield return null;

                // A lost prefab sets the error and ends the task without showing anything.
                if (!loader.prefab)
                {
                    errmsg = prefab + " lost";
                    error = true;
                    isDone = true;
                    yield break;
                }

                //依次给子物体添加材质球
                var mats = loader.prefab.GetComponentsInChildren<PTransparentMask_Dll>();
                for (int i = 0; i < mats.Length; i++)
                {
                    mats[i].InitShader();
                }

                // Instantiated once and stored on the entity, where HideLogo later finds it.
                entity.enterLogo = GameObjectUtils.Instantiate(loader.prefab);
            }


            var layer = game.mediator.CanvasManager.uiGroup.GetLayerByName("Top");
            var logo = entity.enterLogo;                //View
            // Passing false keeps the local layout instead of the world position when reparenting.
            logo.transform.SetParent(layer.transform, false);
            GameObjectUtils.SetActive(logo, true);

            var al = logo.GetComponent<Animation>();
            // Without an Animation component the task finishes as soon as the logo is active.
            if (al)
            {
                var u = al.PlayProcess(PlayMode.StopAll);
                while (u.MoveNext()) yield return null;
            }

            isDone = true;
        }
    }
}
