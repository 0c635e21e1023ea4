/*
 * A label that shows an entity's mission symbol as a frame of a PMovieClip_Dll inside a pooled
 * prefab instance. OnUpdate tracks entity.missionSymbol in _index and pushes changes to the clip.
 * draw_style reapplies the cached index after a rebuild, because the new instance starts with its
 * own frame. The label is hidden while the index is -1.
 */
using pure.stateMachine.interfaces;
using pure.ui;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;

namespace game.ai.entity
{
    public class AuxLabel_MovieClip : LabelBase
    {
        private readonly GameObject _prefab;
        private PMovieClip_Dll _movie;
        /// <summary>
        /// -1 stands for no symbol. It is the start value, so the first OnUpdate with any other
        /// symbol counts as a change.
        /// </summary>
        private int _index = -1;

        public AuxLabel_MovieClip(GameObject prefab)
        {
            _prefab = prefab;
            var decoSource = _prefab.GetComponent<ILabelDecoSource>();
            if (decoSource != null)
            {
                Add(decoSource.GetDeco());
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
            if (transform)
            {
                GameObjectPool.Back(transform.gameObject);
            }

            if (_prefab)
            {
                var go = GameObjectPool.Get(_prefab, LifeMode.LongLife);
                transform = go.GetComponent<RectTransform>();
                GameObjectUtils.SetActive(go, true);
                go.name = "label_" + entity.name;
                _movie = go.GetComponentInChildren<PMovieClip_Dll>();
                if (_movie)
                {
                    _movie.frameIndex = _index;
                }
            }
        }

        /// <summary>
        /// Overrides the base priority with a fixed value of 1.
        /// </summary>
        public override int priority => 1;

        protected override void OnEnter()
        {
        }

        protected override void OnUpdate(double now)
        {
            // Only a change of missionSymbol reaches the clip, so an unchanged symbol costs one
            // comparison per update.
            if (_index != entity.missionSymbol)
            {
                _index = entity.missionSymbol;
                if (_movie)
                {
                    // Negative indices are cached but not sent to the clip. Example: the symbol
                    // going from 2 to -1 leaves the clip on frame 2, while shouldRender hides the
                    // label.
                    if (_index >= 0)
                    {
                        _movie.frameIndex = _index;
                    }
                }
            }
        }

        protected override void OnExit()
        {
        }

        protected override bool shouldRender => base.shouldRender && _index != -1;
    }
}
