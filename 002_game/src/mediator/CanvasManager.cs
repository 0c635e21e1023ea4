/*
 * Holds the UI canvases as LayerGroups. Init builds one group per canvas and picks out the scene,
 * UI and space groups by name. UpdateLayer switches layers on or off around a blocking layer,
 * PlaySound routes clips through one shared AudioSource, and TryWorldToUI maps world positions
 * into a layer's rect. The debugUILayer setter and Init both write uiRoot, so whichever runs last
 * decides its value.
 */
using game.manager;
using game.mono;
using game.ui;
using pure.ui;
using pure.utils.debug;
using pure.utils.mathTools;
using UnityEngine;

namespace game.mediator
{
    public static class CanvasManager
    {
        private static Layer s_debug_layer;
        private static LayerGroup[] groups;
        public static AudioSource uiAudioSource { get => UIManager.uiAudioSource; private set => UIManager.uiAudioSource = value; }
        /// <summary>
        /// Setting a layer points uiRoot at its rect and replaces uiAudioSource with that rect's
        /// AudioSource; assigning null clears uiRoot but keeps the current audio source.
        /// </summary>
        public static Layer debugUILayer
        {
            get
            {
                return s_debug_layer;
            }
            set
            {
                s_debug_layer = value;
                uiRoot = value != null ? value.rect : null;
                if (uiRoot != null)
                {
                    uiAudioSource = uiRoot.GetComponent<AudioSource>();
                }
            }
        }

        public static PDragManager_Dll dragManager { get; set; }

        public static LayerGroup sceneGroup { get; private set; }
        public static LayerGroup uiGroup { get; private set; }
        public static LayerGroup spaceGroup { get; private set; }
        public static Camera uiCamera { get; private set; }
        public static RectTransform uiRoot { get; private set; }
        public static bool inited { get; private set; }
        /// <summary>
        /// Runs at most once, so later calls are ignored even with a different setting. It needs a
        /// canvas whose group is named Group_UI, because uiCamera and uiRoot are read from that
        /// group at the end.
        /// </summary>
        public static void Init(LayerSetting_Dll setting)
        {
            if (inited) return;
            inited = true;
            groups = new LayerGroup[setting.canvas.Length];
            // A source that is already set, for example through debugUILayer, is kept.
            if (!uiAudioSource) uiAudioSource = setting.GetComponent<AudioSource>();
            for (int i = 0; i < groups.Length; i++)
            {
                var canvas = setting.canvas[i];
                var trans = canvas.transform;
                // The third argument is (1 + i) << 24, for example 0x1000000 for index 0 and
                // 0x2000000 for index 1. Only the canvas named Group_Scene is marked
                // scene-related, and UpdateLayer skips that group.
                groups[i] = new LayerGroup(i, trans, (1 + i) << 24, canvas.name == "Group_Scene");

                switch (groups[i].name)
                {
                    case "Group_Scene":
                        sceneGroup = groups[i];
                        break;
                    case "Group_UI":
                        uiGroup = groups[i];
                        break;
                    case "Group_Space":
                        spaceGroup = groups[i];
                        break;
                }
            }

            uiCamera = uiGroup.camera;
            uiRoot = uiGroup.rect;
        }

        /// <summary>
        /// Goes through the non-scene groups in order: layers before blocker are disabled, and
        /// blocker plus every layer after it are enabled; a null blocker enables everything. With
        /// layers A, B, C and blocker B, A goes off while B and C go on. A group whose layers all
        /// come before the blocker is disabled as a whole.
        /// </summary>
        public static void UpdateLayer(Layer blocker)
        {
            if (groups == null)
                return;
            // reached stays true once the blocker is found, including into later groups.
            var reached = blocker == null;

            for (int i = 0, imax = groups.Length; i < imax; i++)
            {
                var group = groups[i];
                if (group.sceneRelated)
                    continue;

                for (int j = 0, jmax = group.numChildren; j < jmax; j++)
                {
                    var l = group.GetChildAt(j);
                    if (l == blocker) reached = true;
                    // A missing child is logged and skipped, and its enabled state is left
                    // unchanged.
                    if (l == null)
                    {
                        GlobalLogger.Error(string.Format("{0} at {1} lost", j, group.name));
                        continue;
                    }
                    l.enabled = reached;
                }

                group.enabled = reached;
            }
        }

        /// <summary>
        /// Copies the clip onto the shared UI source and plays it there, so UI sounds played this
        /// way share one AudioSource. Without a shared source, the given source plays itself.
        /// </summary>
        public static void PlaySound(AudioSource src)
        {
            if (!src || !src.clip)
                return;
            if (uiAudioSource)
            {
                uiAudioSource.clip = src.clip;
                uiAudioSource.Play();
            }
            else
            {
                src.Play();
            }
        }

        /// <summary>
        /// A layer with its own camera uses the camera-aware conversion; otherwise the overload
        /// without a UI camera is used.
        /// </summary>
        public static bool TryWorldToUI(Vector3 postion, Camera worldCam, Layer layer, out Vector2 anchor)
        {
            if (layer.camera)
                return VectorMath.TryWorldToUI(postion, worldCam, layer.rect, layer.camera, out anchor);
            return VectorMath.TryWorldToUI(postion, worldCam, layer.rect, out anchor);
        }

        public static bool TryWorldToUI(Vector3 postion, Layer layer, out Vector2 anchor)
        {
            if (layer.camera)
                return TryWorldToUI(postion, layer.rect, layer.camera, out anchor);

            return TryWorldToUI(postion, layer.rect, out anchor);
        }

        /// <summary>
        /// Uses SceneCenter.mainCamera as the world camera and falls back to Camera.main.
        /// </summary>
        public static bool TryWorldToUI(Vector3 position, RectTransform rect, out Vector2 anchor)
        {
            Camera worldCam = SceneCenter.mainCamera;
            if (worldCam == null) worldCam = Camera.main;
            return VectorMath.TryWorldToUI(position, worldCam, rect, out anchor);
        }

        public static bool TryWorldToUI(Vector3 position, RectTransform rect, Camera uiCam, out Vector2 anchor)
        {
            Camera worldCam = SceneCenter.mainCamera;
            if (worldCam == null) worldCam = Camera.main;
            return VectorMath.TryWorldToUI(position, worldCam, rect, uiCam, out anchor);
        }
    }
}
