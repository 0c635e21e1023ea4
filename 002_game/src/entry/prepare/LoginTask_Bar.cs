/*
 * Shows and hides the preload panel. The instance is stored on the entity, so ShowBar loads the
 * prefab only once and HideBar only deactivates and detaches it, leaving it ready for the next
 * show.
 */
using System.Collections;
using game.ui;
using pure;
using pure.assetdb;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;

namespace game.entry.prepare
{
    internal class LoginNode_ShowBar : GameTask
    {
        internal string panel = "Assets/Res/Prelogin/Panel_SP/PreloadPanel.prefab";

        internal override IEnumerator Start()
        {
            // Already visible, so nothing is left to do.
            if (entity.preloader && entity.preloader.activeInHierarchy) yield break;

            if (!entity.preloader)
            {
                var loader = AssetUtils.Load<GameObject>(panel, AssetLife.KeepForever);
                while (!loader.isDone) yield return null;

                var o = loader.asset;
                // A failed load is logged and ends the task without setting error.
                if (!o)
                {
                    GlobalLogger.Error($"{panel} load error");
                    yield break;
                }

                var view = GameObjectUtils.Instantiate(o);
                entity.preloader = view;
            }

            var layer = game.mediator.CanvasManager.uiGroup.GetLayerByName("Top");
            var bar = entity.preloader;                //View
            bar.transform.SetParent(layer.transform, false);
            GameObjectUtils.SetActive(bar, true);

            // The Show animation is played to its end when the panel has a UIAnimation_Dll;
            // otherwise the task ends once the panel is active.
            var ua = bar.GetComponent<UIAnimation_Dll>();
            if (ua)
            {
                var e = ua.Play(UIAnimation_Dll.Mode.Show);
                while (e.MoveNext()) yield return null;
            }
        }
    }

    internal class LoginNode_HideBar : GameTask
    {
        internal string panel = "Assets/Res/Prelogin/Panel_SP/PreloadPanel.prefab";

        internal override IEnumerator Start()
        {
            // With no panel ever created, only the one-frame wait remains.
            var view = entity.preloader;
            if (view)
            {
                GameObjectUtils.SetActive(view, false);
                view.transform.SetParent(null, false);
            }

            yield return null;
        }
    }
}
