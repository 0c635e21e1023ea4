/*
 * An invisible UI area that marks the followed entity's attack as aborting while the pointer is
 * over it and clears the mark on exit. It draws no mesh. Raycasts hit it only while that entity's
 * attack collection reports location info, so enter and exit events arrive only during locating.
 */
namespace game.ui.skill
{
    using game.ai.entity;
    using game.manager;

    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public abstract class SkillAbortArea_Dll : Graphic, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler, ICanvasRaycastFilter
    {
        protected SkillAbortArea_Dll()
        {
        }
        private RectTransform _rectTransform;

        private Camera _canvasCamera;

        /// <summary>
        /// A Canvas must exist among the parents. worldCamera may be null, which is what
        /// RectTransformUtility expects for overlay canvases.
        /// </summary>
        protected override void Awake()
        {
            this._rectTransform = this.GetComponent<RectTransform>();
            Canvas canvas = this.GetComponentInParent<Canvas>();
            this._canvasCamera = canvas.worldCamera;
        }

        /// <summary>
        /// An empty mesh keeps the area invisible while it still takes part in raycasts through
        /// IsRaycastLocationValid.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
        }

        protected override void UpdateGeometry()
        {
        }

        /// <summary>
        /// The screen point and camera are ignored; the result depends only on the followed entity.
        /// It is false when the followed target is missing or is not an IModelEntity.
        /// </summary>
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            IModelEntity modelEntity = SceneCenter.followTarget as IModelEntity;
            if (modelEntity == null)
            {
                return false;
            }
            return (bool)modelEntity.attackCollection.GetLocationInfo();
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData evt)
        {
            Vector2 pos;
            // Entering counts only when the pointer maps onto the rectangle's plane with the
            // canvas camera.
            bool mapped = RectTransformUtility.ScreenPointToLocalPointInRectangle(this._rectTransform, evt.position, this._canvasCamera, out pos);
            if (!mapped)
            {
                return;
            }
            IModelEntity modelEntity = SceneCenter.followTarget as IModelEntity;
            if (modelEntity == null)
            {
                return;
            }
            modelEntity.attackCollection.aborting = true;
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            IModelEntity modelEntity = SceneCenter.followTarget as IModelEntity;
            if (modelEntity == null)
            {
                return;
            }
            modelEntity.attackCollection.aborting = false;
        }
    }
}
