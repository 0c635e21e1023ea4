/*
 * A label that shows a pooled prefab instance over an entity and renders only when its decoration
 * asks for it. The constructor takes an ILabelDeco from the prefab's ILabelDecoSource, if present,
 * and registers it. OnDraw rebuilds the instance whenever the Prefab invalidation flag is set.
 * Enter, update and exit do nothing.
 */
using pure.stateMachine.interfaces;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;

namespace game.ai.entity
{
    public class AuxLabel_Any : LabelBase
    {
        private GameObject _prefab;
        private ILabelDeco _deco;


        public AuxLabel_Any(GameObject prefab)
        {
            _prefab = prefab;
            var sour = _prefab.GetComponent<ILabelDecoSource>();
            if (sour != null)
            {
                _deco = sour.GetDeco();
                Add(_deco);
            }
        }


        protected override void OnDraw()
        {
            if (IsInvalidate(InvalidateType.Prefab))
            {
                draw_style();
            }
        }


        private void draw_style()
        {
            // Any previous instance goes back to the pool before a new one is taken, so a rebuild
            // never holds two instances.
            if (transform)
            {
                GameObjectPool.Back(transform.gameObject);
                transform = null;
            }

            if (!_prefab)
                return;

            var instance = GameObjectPool.Get(_prefab, LifeMode.LongLife);
            transform = instance.GetComponent<RectTransform>();
            // The instance is named with an "anybar_" prefix plus the entity name.
            instance.name = "anybar_" + entity.name;
        }

        protected override void OnEnter()
        {
        }

        protected override void OnUpdate(double now)
        {
        }

        protected override void OnExit()
        {
        }

        protected override bool shouldRender
        {
            get
            {
                if (!base.shouldRender)
                    return false;

                // Without a decoration, or when ForceRender returns false, the label never renders
                // even if the base allows it.
                if (_deco != null && _deco.ForceRender(this))
                {
                    return true;
                }

                return false;
            }
        }
    }
}
