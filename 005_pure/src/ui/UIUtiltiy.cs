/*
 * Helpers for creating, stretching, copying and removing UI GameObjects. Instantiate is how
 * UICore.DrawStyle fills its container, and GetUIContainer creates the container UICore draws
 * into.
 */
using pure.utils.memory;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace pure.ui
{
    public static class UIUtiltiy
    {
        public const string UI_TYPE = "uitype";
        public const string UI_ENABLE = "uienable";


        /// <summary>
        /// Takes an instance from GameObjectPool as LongLife and parents it without keeping its
        /// world position. It optionally stretches the instance over the parent, copies the
        /// parent's layer to the whole subtree, and activates it last.
        /// </summary>
        internal static GameObject Instantiate(GameObject prefab, Transform parent, bool fitParent)
        {
            var instance = GameObjectPool.Get(prefab, LifeMode.LongLife);
            instance.transform.SetParent(parent, false);
            if (fitParent)
            {
                NormalizeRectTransform(instance.transform as RectTransform);
            }
            SetLayer(instance, parent.gameObject.layer);
            instance.SetActive(true);
            return instance;
        }

        /// <summary>
        /// Full stretch with a centred pivot and zero offsets, so the rect exactly matches its
        /// parent.
        /// </summary>
        public static void NormalizeRectTransform(RectTransform transform)
        {
            if (transform)
            {
                transform.anchorMin = Vector2.zero;
                transform.anchorMax = Vector2.one;
                transform.pivot = Vector2.one * 0.5f;
                transform.offsetMin = Vector2.zero;
                transform.offsetMax = Vector2.zero;
            }
        }

        static void SetLayer(GameObject o, int layer)
        {
            o.layer = layer;
            for (int i = 0, max = o.transform.childCount; i < max; i++)
            {
                SetLayer(o.transform.GetChild(i).gameObject, layer);
            }
        }

        /// <summary>
        /// offsetMin and offsetMax are set last because they rewrite anchoredPosition and
        /// sizeDelta; with a consistent source, the result equals it.
        /// </summary>
        public static void CopyTransfrom(RectTransform src, RectTransform dst)
        {
            if (!src || !dst)
                return;
            dst.anchorMax = src.anchorMax;
            dst.anchorMin = src.anchorMin;
            dst.anchoredPosition = src.anchoredPosition;
            dst.pivot = src.pivot;
            dst.sizeDelta = src.sizeDelta;
            dst.offsetMin = src.offsetMin;
            dst.offsetMax = src.offsetMax;
        }


        /// <summary>
        /// Returns the local rect of the source's RectTransform, or Rect.zero for a null source or
        /// a plain Transform.
        /// </summary>
        public static Rect GetGraphSize(Behaviour source)
        {
            var rect = (source ? source.transform as RectTransform : null);
            if (rect && rect != null)
                return rect.rect;
            return Rect.zero;
        }

        /// <summary>
        /// By default the container is excluded from saving in the editor and in builds; UICore
        /// passes HideInHierarchy instead.
        /// </summary>
        public static RectTransform GetUIContainer(HideFlags hideFlag = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild)
        {
            GameObject ui_container = new GameObject("UI Container", typeof(RectTransform));
            var trans = ui_container.GetComponent<RectTransform>();
            ui_container.hideFlags = hideFlag;
            NormalizeRectTransform(trans);
            return trans;
        }

        public static void DestoryUIContainer(RectTransform transform)
        {
            if (transform)
            {
                if (transform.gameObject)
                    transform.gameObject.DestroyImmediate();
            }
        }
    }

}
