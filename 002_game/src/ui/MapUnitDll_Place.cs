/*
 * Clickable world-map place tied to a scene id; it counts as visible once that scene has been
 * entered. On enable it shows the current anchor only when the current scene's place id matches. A
 * left click or a submit, while the unit is active and interactive, invokes every registered
 * listener with this unit.
 */
using game.mono.manager;
using pure.utils.events.simple;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.ui
{
    public abstract class MapUnitDll_Place : MapUnitBase, IPointerClickHandler
    {
        private readonly SimpleEvent<MapUnitDll_Place> _events = new SimpleEvent<MapUnitDll_Place>();
        public int sceneId;
        public bool interactive = true;

        public GameObject currentAnchor;
        public override bool isVisible => SceneManager.HasEnterScene(sceneId);

        protected override void OnEnable()
        {
            base.OnEnable();
            var cur = SceneManager.current;
            // With no current scene, this place is not marked as current.
            var isCur = cur != null && cur.placeId == sceneId;

            if (currentAnchor)
            {
                GameObjectUtils.SetActive(currentAnchor, isCur);
            }
        }

        #region 按钮和

        public void OnPointerClick(PointerEventData eventData)
        {
            // Other mouse buttons and inactive units are ignored; Press repeats the active check
            // and adds the interactive one.
            if (!IsActive() || eventData.button != PointerEventData.InputButton.Left)
                return;

            Press();
        }

        private void Press()
        {
            if (!IsActive() || !interactive)
                return;


            _events.Invoke(this);
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !interactive)
                return;

            Press();
        }

        #endregion

        #region 事件接口

        public void RemoveAllListeners()
        {
            _events.RemoveAllListeners();
        }

        public void AddListener(System.Action<MapUnitDll_Place> action)
        {
            _events.AddListener(action);
        }

        public void RemoveListener(System.Action<MapUnitDll_Place> action)
        {
            _events.RemoveListener(action);
        }

        #endregion

        protected override void OnDestroy()
        {
            // Listeners are dropped before destruction so none stay attached to a destroyed unit.
            RemoveAllListeners();
            base.OnDestroy();
        }
    }
}
