/*
 * Drives one tutorial step: an arrow skin from a pooled prefab follows a UI element found through
 * a TutorRegister. It forwards the player's clicks or presses to that element and reports success
 * back to the tutor node. Construction loads the skin at once and leaves the arrow in Wait. Update
 * then waits for the register to appear and keeps the arrow on the target each frame. The step
 * completes after maxCount inputs or when the duration runs out. ArrowQueue calls Update, Undo and
 * Stop, and reads status to order the steps.
 */
using System.Collections;
using game.lua;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.ui;
using pure.utils.memory;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.assetdb;
using pure.lua;
using game.ui;
using MissionStatus = game.lua.MissionStatus;

namespace game.tutor
{
    class FocusArrow
    {
        private readonly ITutorNode _node;
        private readonly string _tutorKey;
        private readonly int _maxCount;
        private readonly object _args;
        private readonly string _prefab;
        private readonly float _duration;
        private IEnumerator _process;


        private GameObject _go;
        private TutorArrow_Dll _arrow;
        private RectTransform _arrowTransform;
        private TutorRegister _register;
        private UIBehaviour _target;
        private UIBehaviour _trigger;
        private int _count = 0;
        private bool _historyRendered = false;
        private Transform _layer = null;

        private float _passed = 0;


        internal Status status { get; private set; }
        internal long guid { get; private set; }

        private MissionStatus _missionStatus = MissionStatus.Running;

        /// <summary>
        /// Forwards a status to the node as an int, skipping repeats so the node sees each change
        /// once.
        /// </summary>
        private void mission_status(MissionStatus v)
        {
            if (_missionStatus == v)
                return;
            _missionStatus = v;
            _node.status = (int) v;
        }

        internal FocusArrow(ITutorNode node)
        {
            _node = node;
            guid = node.guid;
            _tutorKey = node.tutorKey;
            _prefab = node.prefab;
            _args = node.targetObject;
            _maxCount = node.maxCount;
            // A maxCount of -1 means there is no input limit.
            if (_maxCount == -1)
            {
                _maxCount = int.MaxValue;
            }
            _duration = node.duration;
            // A duration under 0.01 seconds, including zero, means there is no time limit.
            if (_duration < 0.01f)
            {
                _duration = float.MaxValue;
            }
       
            status = Status.Loading;
            load_instant();
        }
        /// <summary>
        /// On stage means the register and its nearest parent Canvas are both active and enabled.
        /// </summary>
        private static bool on_stage(Behaviour reg)
        {
            var canvas = reg.GetComponentInParent<Canvas>();
            return canvas && canvas.isActiveAndEnabled && reg.isActiveAndEnabled;
        }

        private static void align_to(RectTransform target, RectTransform arrow)
        {
            // Centres the arrow on the target's bounds as given by GetBounds(null).
            var rect = target.GetBounds(null);
            Vector2 position = rect.center;
            arrow.anchoredPosition = position;
        }

        private static void align_size(RectTransform target, RectTransform trigger, Vector2 extend)
        {
            var rect = target.GetBounds(null).Extend(extend.x, extend.y);
            trigger.sizeDelta = rect.size;
        }

        internal void Update(double now)
        {
            if (status == Status.Success)
                return;
            if (_process != null && !_process.MoveNext())
            {
                _process = null;
            }
            if (_process != null)
                return;
            if (!_arrow)
                return;
            // Wait holds until TutorCenter knows a register for tutorKey. Registers sign up in
            // their Start, so this can take several frames.
            if (status == Status.Wait)
            {
                if (!_register && !TutorCenter.TryGet(_tutorKey, out _register))
                {
                    return;
                }
                status = Status.Running;
            }

            if (status != Status.Running)
                return;

            // If the register leaves the stage after the arrow has been shown, the step fails,
            // which makes ArrowQueue undo back through earlier steps. Before the arrow has been
            // shown, it simply keeps waiting.
            if (!on_stage(_register))
            {
                if (_historyRendered)
                {
                    status = Status.Failure;
                    GameObjectUtils.SetActive(_go, false);
                }
                return;
            }

            // The timer uses Unity frame time rather than now, and counts only frames in which the
            // register is on stage.
            _passed += Time.deltaTime;
            if (_passed >= _duration)
            {
                complete();
                return;
            }            
            _historyRendered = true;
            // The focus is fetched again every frame, so the arrow follows a target that moves or
            // is replaced.
            _target = _register.GetFocus(_args);
            if (_target && _target.isActiveAndEnabled)
            {
                ensure_trigger();
                GameObjectUtils.SetActive(_go, true);
                _go.transform.SetAsLastSibling();
                align_to(_target.GetComponent<RectTransform>(), _arrowTransform);
                if (_trigger && _node.autoSize)
                {
                    align_size(_target.GetComponent<RectTransform>(), _trigger.GetComponent<RectTransform>(), _node.extend);
                }
                // A skin with forcePause pauses the game ticker while the arrow is shown.
                // complete, a press and Stop resume it.
                if (_arrow.forcePause)
                {
                    pure.ticker.GameTicker.Pause();
                }
            }
            else
            {
                GameObjectUtils.SetActive(_go, false);
            }
        }

        internal void Undo()
        {
            // Loading and Wait steps have nothing to undo.
            if (status <= Status.Wait)
                return;
            _historyRendered = false;
            // Resetting the count and the shown flag makes the step start over, so all maxCount
            // inputs are needed again.
            _count = 0;
            _target = _register.GetFocus(_args);
            if (!_target || !_target.isActiveAndEnabled)
            {
                GameObjectUtils.SetActive(_go, false);
                status = Status.Wait;
            }
            else
            {
                status = Status.Running;
            }
        }

        private void complete()
        {
            GameObjectUtils.SetActive(_go, false);
            mission_status(MissionStatus.Success);
            status = Status.Success;

            var pressable = _target as IUIPressable;
            if (pressable != null)
            {
                pressable.ManualInvoke(false);
            }

            if (_arrow.forcePause)
            {
                pure.ticker.GameTicker.Resume();
            }
        }

        private void on_trigger_press(string n, bool on)
        {
            var pressable = _target as IUIPressable;
            if (pressable == null)
                return;

            // Holding the trigger resumes a forced pause, so the game runs while the target is
            // pressed.
            if (on)
            {
                pure.ticker.GameTicker.Resume();
            }
            // Only releases count: with maxCount 2, the first release is forwarded and the second
            // completes the step.
            if (!on && ++_count >= _maxCount)
            {
                complete();
                return;
            }
            // On the last release complete releases the target itself.
            pressable.ManualInvoke(on);
        }

        private void on_trigger_click(string n)
        {
            var clickable = _target as IUIClickable;
            if (clickable == null)
                return;
            // The click is forwarded even when it completes the step: with maxCount 1, the first
            // click completes the step and then clicks the target.
            if (++_count >= _maxCount)
            {
                complete();
            }
            clickable.ManualInvoke();
        }

        private void ensure_trigger()
        {
            if (_trigger)
                return;
            if (!_arrow)
                return;            
            // Uses the skin's graphic for the node's shape, or the skin's default trigger, and
            // hides the other trigger graphics.
            var com = _arrow.GetTrigger((TutorArrowShape) _node.shape);
            if (!com)
            {
                GlobalLogger.Error(string.Format("{0} trigger lost", _go));
                return;
            }
            _arrow.HideIfNot(com);

            var go = com.gameObject;
            // The trigger component matches the target's interface. A target that is neither
            // clickable nor pressable gets none, and this runs again on the next frame.
            if (_target is IUIClickable)
            {
                _trigger = go.AddComponent<PClickable_Dll.Runtime>();
                ((IUIClickable) _trigger).AddListener(on_trigger_click);
            }
            else if (_target is IUIPressable)
            {
                _trigger = go.AddComponent<PPressable_Dll.Runtime>();
                ((IUIPressable)_trigger).AddListener(on_trigger_press);
            }
        }
        

        internal enum Status {Loading,Wait,Running,Success,Failure}

        public void Stop()
        {
            // Resumes the ticker only when this arrow could be holding a forced pause, that is,
            // while its pooled object is still shown.
            if (_arrow && _arrow.forcePause && _go && _go.activeSelf)
            {
                pure.ticker.GameTicker.Resume();
            }
            if(_go)
            {
                GameObjectPool.Back(_go);
            }
            if(_trigger)
            {
                // The trigger component was added at runtime to the skin's graphic, so it is
                // destroyed here and a pooled skin does not carry it into its next use.
                UnityEngine.Object.DestroyImmediate(_trigger);
                _trigger = null;
            }
            // Releases the target so stopping mid-press does not leave it held; a completed step
            // has released it already.
            if(status != Status.Success && _target is IUIPressable)
            {
                ((IUIPressable)_target).ManualInvoke(false);
            }
            _go = null;
            _arrow = null;
            _arrowTransform = null;
        }
        
        private void load_instant()
        {
            var asset = new PrefabLoader();
            // Loads synchronously. On a missing prefab or arrow component the error is logged and
            // status stays Loading, and Update then returns early.
            asset.Read(_prefab, AssetLife.RemoveImmediatorly);
            var pre = asset.prefab;
            if (!pre)
            {
                GlobalLogger.Error(string.Format("arrow skin {0} lost)", _prefab));
                return;
            }

            _go = GameObjectPool.Get(pre, LifeMode.LongLife);
            _arrow = _go.GetComponentInChildren<TutorArrow_Dll>();
            if (!_arrow)
            {
                GlobalLogger.Error(string.Format("arrow skin {0} TutorArrow lost)", _prefab));
                return;
            }
            _arrowTransform = _arrow.GetComponent<RectTransform>();
            // Zero anchors with a centred pivot make the anchoredPosition set by align_to place
            // the arrow's centre relative to the parent's lower-left corner.
            _arrowTransform.anchorMax = Vector2.zero;
            _arrowTransform.anchorMin = Vector2.zero;
            _arrowTransform.pivot = Vector2.one * 0.5f;

            var layer = get_layer();
            _layer = layer.transform;

            _go.transform.SetParent(_layer, false);
            GameObjectUtils.SetActive(_go, false);

            if (_arrow.text)
            {
                string str = _node.description;
                str = string.IsNullOrEmpty(str) ? string.Empty : str;
                _arrow.text.text =  str;
            }

            status = Status.Wait;

        }

        private static Layer get_layer()
        {
            var ui = game.mediator.CanvasManager.uiGroup;
            var layer = ui.GetLayerByName("Top");
            return layer;
        }
    }
}
