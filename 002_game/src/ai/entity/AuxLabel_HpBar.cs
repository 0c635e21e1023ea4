/*
 * An HP bar label built from a pooled prefab instance and rebuilt whenever the Prefab invalidation
 * flag is set. An optional decoration from the prefab's ILabelDecoSource can force it visible;
 * otherwise it shows only while the entity is in Attack mode.
 */
using game.mono.data;
using pure.stateMachine.interfaces;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.entity
{
    public sealed class AuxLabel_HpBar : LabelBase
    {
        private GameObject _prefab;
        private ILabelDeco _deco;

        public AuxLabel_HpBar(GameObject prefab)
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
            if (IsInvalidate(pure.utils.task.InvalidateType.Prefab))
            {
                draw_style();
            }
        }

        private void draw_style()
        {
            // The old instance is returned to the pool and the reference cleared, so a missing
            // prefab leaves no stale transform.
            if (transform)
            {
                GameObjectPool.Back(transform.gameObject);
                transform = null;
            }

            if (!_prefab)
                return;

            var instance = GameObjectPool.Get(_prefab, LifeMode.LongLife);
            transform = instance.GetComponent<RectTransform>();
            // The instance is named with an "hpbar_" prefix plus the entity name.
            instance.name = "hpbar_" + entity.name;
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

                // Example: with no decoration, an entity in Attack mode shows the bar and an idle
                // one does not. An idle entity shows it only if ForceRender returns true.
                if (_deco != null && _deco.ForceRender(this))
                {
                    return true;
                }

                return entity.mode == ActionMode.Attack;
            }
        }
    }
}
