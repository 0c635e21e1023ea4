/*
 * Drop-down list component: a click on the button opens the data pane over a full-canvas blocker,
 * and a click in the pane or on the blocker closes it. Opening fills the pane from the list given
 * to SetList, copies selectedData into it, and tweens size, alpha and the arrow over 0.15 seconds.
 * Closing plays the reverse tweens and deactivates the pane once they end. The selection is held
 * only in selectedData, and selectedIndex is worked out from that object's position in the data
 * list. A list click raises the change event only when the picked object differs, and raises the
 * list event on every click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using pure.refactor.attributes;
using pure.ui;
using pure.utils;
using pure.utils.debug;
using pure.utils.events.simple;
using pure.utils.memory;
using XLua;


namespace game.ui
{
    /// <summary>
    /// 下拉菜单
    /// </summary>
    public abstract class ComboList_Dll : UIBehaviour, ISelectableContainer, ILuaEvent, IDataList, IValueField<object>
    {
        /// <summary>
        /// The flag values combine, so one field can ask for both an alpha tween and a size tween;
        /// a size tween runs when Width or Height is set.
        /// </summary>
        [Flags]
        public enum FadeMode
        {
            Alpha = 1,
            Height = 1 << 1,
            Width = 1 << 2
        }

        /// <summary>
        /// The pane gets this data only when the list opens; GetDataAt, length and selectedIndex
        /// also read it.
        /// </summary>
        private IList<object> _datas;
        /// <summary>
        /// Raised with this object's name, and only when a list click picks a different object.
        /// </summary>
        private SimpleEvent<string> _changeEvent = new SimpleEvent<string>();
        /// <summary>
        /// Raised with this object's name and the pane's event on every list click, whether or not
        /// the selection changed.
        /// </summary>
        private SimpleEvent<string, ListEvent> _listEvent = new SimpleEvent<string, ListEvent>();
        /// <summary>
        /// When Height is fading in, this sizes the open pane to show at most rowCount rows, using
        /// the GridLayoutAlign_Dll on the pane.
        /// </summary>
        public bool autoSize = true;
        public int rowCount = 10;

        [EnumFlag]
        public FadeMode fadeIn = FadeMode.Alpha | FadeMode.Height;

        [EnumFlag]
        public FadeMode fadeOut = FadeMode.Alpha | FadeMode.Height;

        [SerializeField]
        [TypeLimite(typeof(UIBehaviour), typeof(IDataPane))]
        private UIBehaviour _pane;

        [SerializeField]
        [TypeLimite(typeof(UIBehaviour), typeof(IUIClickable))]
        private UIBehaviour _button;

        public RectTransform arrow;

        /// <summary>
        /// x is the arrow's closed z rotation and y is its open rotation; opening tweens from x to
        /// y, and closing tweens from y back to x.
        /// </summary>
        public Vector2 arrowRotate = new Vector2(0, -90);
        /// <summary>
        /// The tween runners are created in Awake, so the fade methods need Awake to have run
        /// first.
        /// </summary>
        private TweenRunner<Vector2Tween> _tween_size;

        private TweenRunner<FloatTween> _tween_alpha, _tween_arrow;
        /// <summary>
        /// A full-canvas object that catches clicks outside the list while it is open; it is
        /// destroyed on hide or on disable.
        /// </summary>
        private GameObject _blocker;


        public void AddListener(Action<string> action)
        {
            _changeEvent.AddListener(action);
        }

        public void RemoveListener(Action<string> action)
        {
            _changeEvent.RemoveListener(action);
        }

        public void AddListener(Action<string, ListEvent> action)
        {
            _listEvent.AddListener(action);
        }

        public void RemoveListener(Action<string, ListEvent> action)
        {
            _listEvent.RemoveListener(action);
        }

        /// <summary>
        /// The Lua function is cast to the two-argument list callback, so Lua listeners get every
        /// list click, not the change event.
        /// </summary>
        public void AddListener(LuaFunction call)
        {
            _listEvent.AddListener(call.Cast<Action<string, ListEvent>>());
        }

        public void RemoveListener(LuaFunction call)
        {
            _listEvent.RemoveListener(call.Cast<Action<string, ListEvent>>());
        }

        public void RemoveAllListeners()
        {
            _listEvent.RemoveAllListeners();
            _changeEvent.RemoveAllListeners();
        }

        public bool selectable => true;

        public void SetList(IList<object> value)
        {
            _datas = value;
        }

        public object GetDataAt(int index)
        {
            if (_datas != null && index >= 0 && index < _datas.Count)
            {
                return _datas[index];
            }

            return null;
        }

        public int length => _datas != null ? _datas.Count : 0;

        /// <summary>
        /// The getter returns -1 when there is no data list, nothing is selected, or the selected
        /// object is not in the list. The setter does nothing without a list, and an out-of-range
        /// index clears the selection; neither path raises an event.
        /// </summary>
        public int selectedIndex
        {
            get
            {
                if (_datas != null && selectedData != null)
                {
                    return _datas.IndexOf(selectedData);
                }

                return -1;
            }
            set
            {
                if (_datas == null) return;
                if (value >= 0 && value < _datas.Count)
                {
                    selectedData = _datas[value];
                }
                else
                {
                    selectedData = null;
                }
            }
        }

        /// <summary>
        /// Plain storage: setting it directly raises no event and does not update an open pane.
        /// </summary>
        public object selectedData { get; set; }

        public IDataPane pane
        {
            // This is null when the assigned component does not implement IDataPane, so the null
            // checks on pane also cover a component of the wrong type.
            get => _pane as IDataPane;
            set => _pane = value as UIBehaviour;
        }

        public IUIClickable button
        {
            get => _button as IUIClickable;
            set => _button = value as UIBehaviour;
        }

        /// <summary>
        /// Subscribes to pane clicks and button clicks, and starts with the pane hidden; a missing
        /// pane or button just skips that subscription.
        /// </summary>
        protected override void Awake()
        {
            if (pane != null)
            {
                pane.AddListener(on_list_click);
                GameObjectUtils.SetActive(_pane.gameObject, false);
            }

            if (button != null)
            {
                button.AddListener(on_button_click);
            }

            _tween_size = new TweenRunner<Vector2Tween>();
            _tween_size.Init(this);
            _tween_alpha = new TweenRunner<FloatTween>();
            _tween_alpha.Init(this);
            _tween_arrow = new TweenRunner<FloatTween>();
            _tween_arrow.Init(this);
        }


        /// <summary>
        /// Puts the arrow back at its closed angle each time the component is enabled.
        /// </summary>
        protected override void OnEnable()
        {
            if (arrow)
            {
                arrow.rotation = Quaternion.Euler(new Vector3(0, 0, arrowRotate.x));
            }
        }

        private void on_list_click(string n, ListEvent evt)
        {
            // The objects are compared by reference, so picking the object that is already
            // selected raises only the list event.
            if (selectedData != evt.data)
            {
                selectedData = evt.data;
                _changeEvent.Invoke(name);
            }

            _listEvent.Invoke(name, evt);
            // The list closes after every click, including a click on the current selection.
            do_hide(n);
        }

        private void on_button_click(string n)
        {
            do_show();
        }

        private void do_show()
        {
            // Validation runs once and is cached in _paneValid; with no pane assigned, opening
            // stops here and logs an error on every attempt.
            if (!_paneValid)
            {
                setup_pane();
                if (!_paneValid) return;
            }

            // An empty or missing data list keeps the drop-down closed and creates no blocker.
            if (_datas == null || _datas.Count == 0) return;

            using (var d = default(RecycleListVO<Canvas>))
            {
                var canvas = d.list;
                // The root of the nearest canvas is used; with no canvas above this object
                // the drop-down does not open.
                gameObject.GetComponentsInParent(false, canvas);
                if (canvas.Count == 0) return;
                var rootCanvas = canvas[0].rootCanvas;
                _blocker = create_block(rootCanvas);
                GameObjectUtils.SetActive(_pane.gameObject, true);
                pane.SetList(_datas);
                pane.selectedData = selectedData;
                // fade in.
                if ((fadeIn & FadeMode.Width) != 0 || (fadeIn & FadeMode.Height) != 0)
                {
                    var thisTran = _pane.GetComponent<RectTransform>();
                    var btnTran = _button.GetComponent<RectTransform>();
                    // The width starts and ends at the button's width, and the height at the
                    // pane's current height; the flags below change only the start values, or the
                    // end height when autoSize is on.
                    Vector2 start = new Vector2(btnTran.rect.width, thisTran.rect.height);
                    Vector2 end = start;
                    if ((fadeIn & FadeMode.Height) != 0)
                    {
                        // The pane grows from 10 units high.
                        start.y = 10;
                        if (autoSize)
                        {
                            int rowsNum = Mathf.Min(rowCount, _datas.Count);
                            var gridAlign = _pane.GetComponent<GridLayoutAlign_Dll>();
                            if (!gridAlign)
                            {
                                // Without the layout component, the end height stays at the pane's
                                // current height.
                                Debug.LogError("auto size require GridLayoutAlign");
                            }
                            else
                            {
                                float rowHeight = gridAlign.rowHeight;
                                float margin = gridAlign.margin.y;
                                // Height = rows × rowHeight + (rows − 1) × margin.y. For example,
                                // rowHeight 30, margin.y 4 and 3 items with rowCount 10 give 3×30
                                // + 2×4 = 98; 15 items are capped at 10 rows, giving 336.
                                rowHeight = rowHeight * rowsNum + margin * (rowsNum - 1);
                                end.y = rowHeight;
                            }
                        }
                    }

                    if ((fadeIn & FadeMode.Width) != 0)
                    {
                        start.x = 10;
                    }

                    // Every tween lasts 0.15 seconds with ignoreTimeScale set, which matches the
                    // real-time delay used before the pane is deactivated on close.
                    fade_size(start, end, 0.15f);
                }

                if ((fadeIn & FadeMode.Alpha) != 0)
                {
                    fade_alpha(0, 1, 0.15f);
                }

                if (arrow) fade_arrow(arrowRotate.x, arrowRotate.y, 0.15f);
            }
        }

        private void fade_size(Vector2 start, Vector2 end, float duration)
        {
            var tween = new Vector2Tween
            {
                startValue = start,
                targetValue = end,
                duration = duration,
                ignoreTimeScale = true
            };
            tween.AddOnChangedCallback(on_size_update);
            _tween_size.StartTween(tween);
        }

        private void on_size_update(Vector2 size)
        {
            // Each step of the size tween is written into the pane's sizeDelta.
            _pane.GetComponent<RectTransform>().sizeDelta = size;
        }

        private void fade_alpha(float start, float end, float duration)
        {
            var tween = new FloatTween
            {
                startValue = start,
                targetValue = end,
                duration = duration,
                ignoreTimeScale = true
            };
            tween.AddOnChangedCallback(on_alpha_update);
            _tween_alpha.StartTween(tween);
        }


        private void on_arrow_update(float angle)
        {
            arrow.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }

        private void fade_arrow(float start, float end, float duration)
        {
            var tween = new FloatTween
            {
                startValue = start,
                targetValue = end,
                duration = duration,
                ignoreTimeScale = true
            };
            tween.AddOnChangedCallback(on_arrow_update);
            _tween_arrow.StartTween(tween);
        }

        private void on_alpha_update(float a)
        {
            // A CanvasGroup is added to the pane on first use, so the alpha fade needs no setup
            // beforehand.
            get_or_add_component<CanvasGroup>(_pane.gameObject).alpha = a;
        }

        private void do_hide(string n)
        {
            if (_blocker)
            {
                // The blocker is destroyed immediately so it stops catching clicks at once;
                // do_hide is also the blocker's own click handler.
                DestroyImmediate(_blocker);
            }

            bool usingTween = false;
            if ((fadeOut & FadeMode.Alpha) != 0)
            {
                usingTween = true;
                fade_alpha(1, 0, 0.15f);
            }

            if ((fadeOut & FadeMode.Width) != 0 || (fadeOut & FadeMode.Height) != 0)
            {
                // The close tween starts from the pane's current size and shrinks the chosen axes
                // to 10 units.
                var start = _pane.GetComponent<RectTransform>().rect.size;
                var end = start;
                if ((fadeOut & FadeMode.Height) != 0)
                {
                    end.y = 10;
                }

                if ((fadeOut & FadeMode.Width) != 0)
                {
                    end.x = 10;
                }

                usingTween = true;
                fade_size(start, end, 0.15f);
            }

            // A coroutine can only be started on an active, enabled behaviour, so when that is not
            // the case, or when no tween runs, the pane is hidden at once.
            if (usingTween && isActiveAndEnabled)
            {
                // Waits the tweens' 0.15 seconds in real time so the fade can be seen before the
                // pane is deactivated.
                StartCoroutine(delay_hideList(0.15f));
            }
            else
            {
                hide_list_now();
            }

            if (arrow) fade_arrow(arrowRotate.y, arrowRotate.x, 0.15f);
            // Focus goes back to the button when it is a Selectable, so navigation carries on from
            // it.
            if (_button is Selectable sel)
            {
                sel.Select();
            }
        }

        /// <summary>
        /// Clears the pane's list and selection before deactivating it, so the next open fills it
        /// again from _datas.
        /// </summary>
        private void hide_list_now()
        {
            pane.SetList(null);
            pane.selectedData = null;
            GameObjectUtils.SetActive(_pane.gameObject, false);
        }

        private IEnumerator delay_hideList(float delay)
        {
            yield return new WaitForSecondsRealtime(delay);
            hide_list_now();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_blocker)
            {
                // A drop-down disabled while open still removes its blocker, here after a 0.1
                // second delay, and its pane is hidden with no tween.
                Destroy(_blocker, 0.1f);
            }

            hide_list_now();
        }

        private GameObject create_block(Canvas rootCanvas)
        {
            GameObject block = new GameObject("__DROP_LIST_BLOCKER__");
            var rect = block.AddComponent<RectTransform>();
            var rootRect = rootCanvas.GetComponent<RectTransform>();
            // Stretch anchors with a zero sizeDelta make the blocker cover the whole root canvas;
            // the reparenting below keeps world position, so it goes on covering that area under
            // the pane's parent.
            rect.SetParent(rootRect, false);
            rect.anchorMax = Vector2.one;
            rect.anchorMin = Vector2.zero;
            rect.sizeDelta = Vector2.zero;
            // 保证遮挡区域不会挡住列表
            int index = _pane.transform.GetSiblingIndex();
            rect.SetParent(_pane.transform.parent, true);
            rect.SetSiblingIndex(index);
            block.AddComponent<BlockTouch>();

            // 点击遮罩收起列表
            var observer = block.AddComponent<PClickable_Dll.Runtime>();
            // A click on the blocker closes the list the same way a list click does, but without
            // the selection events.
            observer.AddListener(do_hide);
            return block;
        }

        /// <summary>
        /// An empty subclass, used only to put a touchable rect on the blocker.
        /// </summary>
        internal class BlockTouch : PTouchableRect_Dll
        {
        }


        /// <summary>
        /// Set to true once a pane is found and never reset, so a pane removed later is not checked
        /// again.
        /// </summary>
        private bool _paneValid;

        private void setup_pane()
        {
            if (_paneValid) return;
            if (!_pane)
            {
                Debug.LogError("has no pane", this);
            }
            else _paneValid = true;
        }

        private static T get_or_add_component<T>(GameObject go)
            where T : Component
        {
            T t = go.GetComponent<T>();
            if (!t) t = go.AddComponent<T>();
            return t;
        }


        /// <summary>
        /// The value-field interface reads and writes selectedData directly and raises no events.
        /// </summary>
        void IValueField<object>.SetValue(object val)
        {
            selectedData = val;
        }

        object IValueField<object>.GetValue()
        {
            return selectedData;
        }
    }
}
