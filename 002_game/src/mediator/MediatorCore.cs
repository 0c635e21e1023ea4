/*
 * Drives the lifecycle of a UI panel, called a mediator, from Lua or C#. It loads a prefab view
 * (at once or over frames), builds components from the panel setting, then shows, hides, pauses
 * and resumes the panel. Show and hide run as coroutines, with optional tween phases between a
 * BeforeFade and an AfterFade component callback. `_status`, `available` and the
 * `_enter`/`_fading` task handles are shared state that decide which calls still run. Child
 * mediators sit under a parent's transform and are reached through its ChildControl.
 * MediatorFactory maps each MediatorType to a constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using game.mediator.interfaces;
using game.mediator.child;
using game.mediator.comp;
using game.mediator.enums;
using game.mediator.setting;
using pure.lang;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using UnityEngine.Networking;
using XLua;
using pure.assetdb;
using pure.lua;
using pure.ui;
using game.ui;
using RenderMode = UnityEngine.RenderMode;
using Random = UnityEngine.Random;


namespace game.mediator {
    
    [LuaCallCSharp(GenFlag.No)]
    public abstract class MediatorCore : UIRendererBase{
        public  string id {
            get { return name; }
        }

        /// <summary>
        /// Paused counts as active, so a paused panel still reports a depth and stays visible in
        /// update_visibility.
        /// </summary>
        public  bool active {
            get {
                return _status == MediatorStatus.Active || _status == MediatorStatus.Paused;
            }
        }

        public bool available { get; private set; }
        public MediatorCore parent { get; private set; }
        public LuaTable controller {
            get {
                var lua = GetMediatorComponent<MediatorComp_Lua>();
                return lua?.lua;
            }
        }

        public GameObject view { get; private set; }
        public string name { get; private set; }

        public string file {
            get { return setting.prefab; }
        }

        /// <summary>
        /// Depth is the mediator's child index in its layer plus the layer's base depth; for
        /// example, layer depth 100 and index 2 give 102. An inactive mediator returns -1.
        /// </summary>
        public int depth {
            get {
                if (!active)
                    return -1;
                return layer.GetChildIndex(this) + layer.depth;
            }
        }
        public virtual bool checkable {
            get { return false; }
        }

        
        /// <summary>
        /// True only when the setting auto-opens and its scene-type flags share a bit with
        /// `sceneType`. A Lua component, if present, can still veto the result.
        /// </summary>
        public bool IsRelativeToScene(int sceneType) {
            if ((setting.automatic&PanelAutomatic.Open) == 0 ) return false;
            if (((int)setting.sceneType & sceneType) == 0) return false;
            var lua = GetMediatorComponent<MediatorComp_Lua>();
            return lua==null || lua.isRelatedToScene(sceneType);
        }

        public Layer layer { get; private set; }
        public RectTransform viewContainer { get; private set; }
        public RectTransform transform { get; private set; }

        public PanelSetting_Panel setting { get; private set; }
        

        public bool fading { get; private set; }

        private bool _visible = true;
        public bool visible {
            get {
                return _visible;
            }
            // Only a real change updates the view and raises OnVisible, so setting the same value
            // twice fires no event.
            set {
                if (_visible != value) {
                    _visible = value;
                    update_visibility();
                    invoke_event(MediatorEventType.OnVisible);
                }
            }
        }
        /// <summary>
        /// With a Canvas, only the canvas is toggled and the GameObject stays active. Without one,
        /// the object is activated only when it is both visible and active.
        /// </summary>
        void update_visibility() {
            if (_canvas) {
                _canvas.enabled = _visible;
            }
            else {
                GameObjectUtils.SetActive(view, _visible&&active);
            }
        }


        /// <summary>
        /// Hidden views are parked under the scene-life or the long-life root, matching the
        /// setting's lifeMode.
        /// </summary>
        Transform hideRoot() {
            GameObject root = setting.lifeMode==AssetLife.Scene? GameObjectUtils.sceneLifeObject: GameObjectUtils.longLiveObject;
            return root.transform;
        }

        static Layer get_layer(PanelSetting_Panel setting) {
            return CanvasManager.uiGroup.GetLayerByName(setting.layer);
        }
        
        /// <summary>
        /// Sets up a top-level mediator: its layer comes from the setting's layer name, and the
        /// layer's transform is where the view is parented when shown.
        /// </summary>
        [BlackList]
        public void Initialize(PanelSetting_Panel data) {
            setting = data;
            name = setting.mediatorName;
            layer = get_layer(setting);
            viewContainer = layer.transform as RectTransform;
        }

        /// <summary>
        /// Sets up a child mediator under parent `p`. It has no layer, takes the parent's transform
        /// as container, and writes the parent's lifeMode into its own setting. If the parent's
        /// view already holds a transform with this name, it becomes the view directly and is
        /// deactivated. When extraPrefab is set, that transform is kept only as a placeholder to
        /// swap out after loading.
        /// </summary>
        [BlackList]
        internal void Initialize(PanelSetting_Panel data, MediatorCore p, ChildControl c) {
            setting = data;
            name = setting.mediatorName;
            layer = null;
            viewContainer = p.transform;
            parent = p;
            control = c;
            setting.lifeMode = p.setting.lifeMode;
            var src = viewContainer.Find(name) as RectTransform;
            if (setting.extraPrefab) {
                _transformToReplace = src;
            } else if (src && src!=null) {
                transform = src;
                view = transform.gameObject;
                panel = view.GetComponent<PPanel_Dll>();
                _animation = view.GetComponent<UIAnimation_Dll>();
                GameObjectUtils.SetActive(view, false);
            }
            else {
               GlobalLogger.Error($"{this} transform not found ");
            }
        }
        
        /// <summary>
        /// Releases any previous view and components, then loads the view, either synchronously or
        /// over frames. On a missing prefab it sets `error` and stops. The status is left at
        /// Loading.
        /// </summary>
        IEnumerator load_process() {
            _status = MediatorStatus.Loading;
            this.Dispose();

            {
                MediatorLoader l = new MediatorLoader(this, setting);
                if (setting.loadInstant) {
                    l.Read();
                }
                else {
                    IEnumerator e = l.LoadAysn();
                    while (e.MoveNext()) {
                        yield return null;
                    }
                }
                if (!l.view) {
                    GlobalLogger.Error(setting.mediatorName + " no prefab " + setting.prefab);
                    error = true;
                    yield break;
                }
                view = l.view;
            }

            panel = view.GetComponent<PPanel_Dll>();
            transform = view.GetComponent<RectTransform>();
            transform.name = setting.mediatorName;
            _canvas = view.GetComponent<Canvas>();
            _animation = view.GetComponent<UIAnimation_Dll>();
            UILangManager.RestoreUILange(view.transform);
            // A loaded child view must take its place inside the parent: either the placeholder's
            // slot and transform values, or the index that ChildControl keeps for this name.
            if (setting.mediatorType == MediatorType.Child) {
                if (_transformToReplace) {
                    transform.SetParent(parent.transform, false);
                    int index = _transformToReplace.GetSiblingIndex();
                    
                    transform.SetSiblingIndex(index);
                    UIUtiltiy.CopyTransfrom(_transformToReplace, transform);
                   
                    // The placeholder is destroyed only after its sibling index and transform
                    // values have been copied.
                    UnityEngine.Object.DestroyImmediate(_transformToReplace.gameObject, false);
                }else {
                var control = parent.get_mediatorcomponent<ChildControl>();
                int index = control.GetTransformIndex(name);
                transform.SetParent(parent.transform,false);
                transform.SetSiblingIndex(index);
                transform.name = name;
            }
            }
         }

        /// <summary>
        /// Builds the component array from the setting's children. Entries that are not
        /// PanelCompCore are logged and skipped, and disabled ones are skipped. For example, 5
        /// children with one disabled and one invalid give size 3, so the array is copied down to 3
        /// slots. `available` becomes true only after every component's OnInit.
        /// </summary>
        void init_mediator() {
            int childSize = setting.numChildren;
            IMediatorComponent[] components = new IMediatorComponent[childSize];
            int size = 0;
            for (int i = 0; i < childSize; i++) {
                PanelCompCore setting =
                    this.setting.GetChildAt(i) as PanelCompCore;
                if (setting == null) {
                    GlobalLogger.Error(this.setting.GetChildAt(i)+" is not Panel Component");
                }else if (setting.enabled) {
                    components[size++] = setting.Create(this);
                }
            }
            
            if (childSize != size) {
                _components = new IMediatorComponent[size];
                Array.Copy(components, _components,size);
            } else {
                _components = components;
            }
            
            on_init();
            available = true;
            invoke_event(MediatorEventType.OnInit);
        }

        /// <summary>
        /// On an active panel, both show phases rerun with no tween and no OnShow event. While
        /// loading, only the latest arguments are stored for the running show_process. In any other
        /// status, pending tasks are cancelled and a new show_process starts. Clearing
        /// `_breakshowprocess` lets a Show undo a Hide that came in during loading.
        /// </summary>
        public void Show(object obj=null,object position=null) {
            _breakshowprocess = false;
            switch (_status) {
                case MediatorStatus.Active:
                    on_show(obj,position,ShowHidePhase.BeforeFade);
                    on_show(obj,position,ShowHidePhase.AfterFade);
                    break;
                case MediatorStatus.Loading:
                    _intent = obj;
                    _intentposition = position;
                    break;
                default:
                    _intent = obj;
                    _intentposition = position;
                    this.clear_fading();
                    this.clear_enter();
                    _enter=CoroutineTask.StartCoroutine(show_process());
                    break;
            }
        }

        /// <summary>
        /// Step order matters: load, init, honour a Hide made meanwhile, then mark Active before
        /// un-culling, parenting, BeforeFade, OnShow, the Show tween and finally AfterFade.
        /// </summary>
        IEnumerator show_process() {
            if (!view) {
                IEnumerator load = load_process();
                while (load.MoveNext()) {
                    yield return null;
                }
                if (error) {
                    _enter = null;
                    yield break;
                }
            }

            if (!available) {
                init_mediator();
            }

            // Set by Hide while the view was still loading. A Temporary mediator then gives its
            // fresh view back rather than keeping it.
            if (_breakshowprocess) {
                if(setting.mediatorType==MediatorType.Temporary)Dispose();
                _enter = null;
                yield break;
            }

            _status = MediatorStatus.Active;
            stop_cull();
            addto_renderlist();
            on_show(_intent,_intentposition,ShowHidePhase.BeforeFade);
            invoke_event(MediatorEventType.OnShow);
            if (contains_fade(UIAnimation_Dll.Mode.Show)) {
                fading = true;
                IEnumerator e= _animation.Play(UIAnimation_Dll.Mode.Show);
                while (e.MoveNext()) {
                    yield return null;
                }
                fading = false;
            }

            on_show(_intent, _intentposition, ShowHidePhase.AfterFade);
            _enter = null;
        }

        /// <summary>
        /// When the view is not loaded yet, Hide only sets the break flag. The show_process keeps
        /// loading and then stops itself rather than being cancelled here.
        /// </summary>
        public void Hide(object obj=null) {
            if (_status == MediatorStatus.UnActive) return;
            _status = MediatorStatus.UnActive;
            _breakshowprocess = true;
            if (!view) {
                return;
            }
            clear_fading();
            clear_enter();
            _fading=start_coroutine(hide_process(obj));
        }
        /// <summary>
        /// The hide tween is skipped without a panel, or when the parent is not Active, so a child
        /// closing with its parent disappears at once.
        /// </summary>
        bool can_fade_out() {
            if (!panel) return false;
            if (parent != null && parent._status != MediatorStatus.Active) {
                return false;
            }
            return true;
        }
        IEnumerator hide_process(object obj) {
            do_hide_0(obj);
            // A status of UnActive set before the tween lets a new Show start a fresh show_process
            // rather than just rerunning callbacks.
            if (can_fade_out()&&contains_fade(UIAnimation_Dll.Mode.Hide)) {
                fading = true;
                IEnumerator e = _animation.Play(UIAnimation_Dll.Mode.Hide);
                while (e.MoveNext()) {
                    yield return null;
                }
                fading = false;
            }

            // Un-culling first restores renderers that a pause had culled, before the view is
            // parked.
            stop_cull();
            do_hide_1(obj);
            _fading = null;
        }

        void do_hide_0(object obj) {
            on_hide(obj, ShowHidePhase.BeforeFade);
            _status = MediatorStatus.UnActive;
            invoke_event(MediatorEventType.OnHide);
        }

        void do_hide_1(object obj) {
            on_hide(obj, ShowHidePhase.AfterFade);
            // If the panel became Active again during the fade, the teardown below is skipped.
            if (_status == MediatorStatus.Active) {
                return;
            }
            // hideCallback fires once per completed hide and is then cleared.
            hideCallback?.Invoke();
            hideCallback = null;
            if (panel) {
                panel.StopAllCoroutines();
            }
            removefrom_renderlist();
            if (setting.mediatorType==MediatorType.Temporary) {
                Dispose();
            }
        }

        /// <summary>
        /// Only a loaded, initialized and Active panel can pause.
        /// </summary>
        protected internal virtual void Pause() {
            if (!view || !available) return;
            if (_status == MediatorStatus.Active) {
                clear_fading();
                _fading=start_coroutine(process_pause());
            }
        }

        /// <summary>
        /// The status changes before components are told, so they see Paused. Culling the renderers
        /// at the end keeps the paused view in the hierarchy but undrawn.
        /// </summary>
        IEnumerator process_pause() {
            _status = MediatorStatus.Paused;
            on_pause();
            if (contains_fade(UIAnimation_Dll.Mode.Pause)) {
                fading = true;
               var e= _animation.Play(UIAnimation_Dll.Mode.Pause);
                while (e.MoveNext()) {
                    yield return null;
                }
                fading = false;
            }
            set_renderer_cull();
            _fading = null;
        }

        protected internal virtual void Resume() {
            if (_status == MediatorStatus.Paused) {
                clear_fading();
                _fading=start_coroutine(process_resume());
            }
        }

        /// <summary>
        /// Renderers are un-culled before the Resume tween, so the tween is visible.
        /// </summary>
        IEnumerator process_resume() {
            _status = MediatorStatus.Active;
            on_resume();
            stop_cull();
            if (contains_fade(UIAnimation_Dll.Mode.Resume)) {
                fading = true;
                IEnumerator e = _animation.Play(UIAnimation_Dll.Mode.Resume);
                while (e.MoveNext()) yield return null;
                fading = false;
            }
            
            _fading = null;
        }
        /// <summary>
        /// Runs the tween outside `_fading`, so clear_fading does not cancel it.
        /// </summary>
        public void PlayTween(UIAnimation_Dll.Mode mode) {
            if (_animation&&_animation.Contains(mode)) {
               start_coroutine(_animation.Play(mode));
            }
        }
        /// <summary>
        /// Integer overload, so Lua can pass the mode as a number.
        /// </summary>
        public void PlayTween(int mode) {
            PlayTween((UIAnimation_Dll.Mode)mode);
        }

        /// <summary>
        /// Tweens need both an initialized mediator and an animation component that has this mode.
        /// </summary>
        protected  bool contains_fade(UIAnimation_Dll.Mode mode) {
            return available && _animation && _animation.Contains(mode);
        }

        /// <summary>
        /// Show, hide, pause and resume tasks start only while the panel component exists.
        /// Otherwise this returns null and the caller's handle stays empty.
        /// </summary>
        private CoroutineTask start_coroutine(IEnumerator e) {
            if (panel) {
                return CoroutineTask.StartCoroutine(e);
            }
            GlobalLogger.Error($"{this} . panel lost");
            return null;
        }

        private void clear_fading() {
            if (_fading != null) {
                _fading.Cancel();
            }
            _fading = null;
        }

        void clear_enter() {
            if (_enter != null) {
                _enter.Cancel();
            }
            _enter = null;
        }

        /// <summary>
        /// A child view already sits under its parent and is only switched on. Other views are
        /// registered with the layer when checkable, moved into the container, activated, and then
        /// update_visibility applies the visible flag again.
        /// </summary>
        void addto_renderlist() {
            
            if (setting.mediatorType == MediatorType.Child) {
                GameObjectUtils.SetActive(view, true);
            }else {
                if(checkable)layer.AddMediator(this);
                transform.SetParent(viewContainer, false);
                GameObjectUtils.SetActive(view, true);
                update_visibility();
            }
            
            
        }

        /// <summary>
        /// Mirror of addto_renderlist: non-child views leave the layer list and are parked under
        /// hideRoot.
        /// </summary>
        void removefrom_renderlist() {
            if (setting.mediatorType == MediatorType.Child) {
                GameObjectUtils.SetActive(view, false);
            }else {
                if(checkable)layer.RemoveMediator(this);
                transform.SetParent(hideRoot(), false);
                GameObjectUtils.SetActive(view, false);
            }
            
        }

        /// <summary>
        /// Clears the cull flag on every recorded renderer and releases the list. It is safe to
        /// call when nothing is culled.
        /// </summary>
        void stop_cull() {
            if (_culls != null) {
                List<CanvasRenderer> list = _culls.list;
                for (int i = 0; i < list.Count; i++) {
                    list[i].cull = false;
                }

                _culls.Dispose();
            }
            _culls = null;
        }

        /// <summary>
        /// Un-culls first, so a second pause does not leave an older list behind. It then records
        /// and culls the CanvasRenderers found under the view.
        /// </summary>
        void set_renderer_cull() {
            stop_cull();
            _culls = new RecycleList<CanvasRenderer>();
            List<CanvasRenderer> list = _culls.list;
            transform.GetComponentsInChildren(list);
            for (int i = 0; i < list.Count; i++) {
                list[i].cull = true;
            }

        }


        #region childs
        public MediatorCore GetChildByName(string childName) {
            return get_mediatorcomponent<ChildControl>().GetChildByName(childName);
        }
        public void OpenChild(int index,object obj=null) {
            get_mediatorcomponent<ChildControl>().OpenChild(index, obj);
        }
        public void OpenChild(string childName, object obj = null) {
            get_mediatorcomponent<ChildControl>().OpenChild(childName, obj);
        }
        #endregion
        #region component
        /// <summary>
        /// Lets the ChildControl step back first. If there is no ChildControl, or it cannot step
        /// back, the whole mediator hides.
        /// </summary>
        [BlackList]
        public void Return() {
            var child = get_mediatorcomponent<ChildControl>();
            if (child == null || !child.TryReturn()) {
                Hide();
            }
        }

        /// <summary>
        /// Gives false when there is no ChildControl, and never hides.
        /// </summary>
        public bool TryReturn() {
            var child = get_mediatorcomponent<ChildControl>();
            return child != null && child.TryReturn();
        }

        public bool TryReturnChild(string childName) {
            MediatorCore  m = GetChildByName(childName);
            return m != null && m.TryReturn();
        }

        /// <summary>
        /// Returns the first component assignable to T, or the default of T.
        /// </summary>
        T get_mediatorcomponent<T>() {
            for (int i = 0; i < _components.Length; i++) {
                var component = _components[i];
                if (component is T) {
                    return (T)component;
                }
            }
            return default(T);
        }

        #endregion
        #region silobing
        /// <summary>
        /// Siblings are looked up through the parent. A top-level mediator logs an error and
        /// returns null.
        /// </summary>
        public MediatorCore GetSibling(string sibling) {
            if (parent!=null)return parent.GetChildByName(sibling);
            GlobalLogger.Error($"{this} is not is child mediator");
            return null;
        }
        public void OpenSibling(string sibling,object arg=null) {
            if(parent!=null)parent.OpenChild(sibling,arg);
            else GlobalLogger.Error($"{this} is not is child mediator");
        }

        /// <summary>
        /// Delegates to the MediatorComp_TweenScreen component. Without one, it logs an error.
        /// </summary>
        public void Switch(bool on) {
            var tween = get_mediatorcomponent<MediatorComp_TweenScreen>();
            if(tween==null)GlobalLogger.Error($"{this} has no MediatorComp_TweenScreen");
            else tween.Set(on);
        }

        public MediatorCore SwitchChild(string childName,bool on) {
            var m = GetChildByName(childName);
            if (m != null) m.Switch(on);
            return m;
        }

        public MediatorCore SwitchSibling(string siblingName,bool on) {
            var m = GetSibling(siblingName);
            if (m != null) m.Switch(on);
            return m;
        }
        #endregion
        #region event

        /// <summary>
        /// The Lua overloads cast the function to a MediatorEvent delegate and then use the C#
        /// overloads.
        /// </summary>
        public void AddListener(LuaFunction func) {
            AddListener(func.Cast<MediatorEvent>());
        }
        public void RemoveListener(LuaFunction func) {
            RemoveListener(func.Cast<MediatorEvent>());
        }
        [BlackList]
        public  void AddListener(MediatorEvent act) {
            _events -= act;
            _events += act;
        }
        [BlackList]
        public void RemoveListener(MediatorEvent act) {
            _events -= act;
        }
        /// <summary>
        /// Listeners get the event type as an int and this mediator as the sender.
        /// </summary>
        void invoke_event(MediatorEventType t) {
            if(_events!=null)_events((int) t, this);
        }

        #endregion
        #region components

        /// <summary>
        /// Returns null before init and after Dispose, when no component array exists.
        /// </summary>
        public T GetMediatorComponent<T>() where T:class,IMediatorComponent {
            
            if (_components == null) return default(T);
            for (int i = 0; i < _components.Length; i++) {
                if (_components[i] is T)return (T) _components[i];
            }
            return default(T);
        }
        /// <summary>
        /// Each on_* helper forwards to the components in setting order, and does nothing while the
        /// array is null.
        /// </summary>
        void on_show(object obj,object position,ShowHidePhase phase) {
            if (_components != null) {
                for (int i = 0; i < _components.Length; i++) {
                    _components[i].OnShow(obj, position, phase);
                }
            }
        }

        void on_hide(object obj,ShowHidePhase phase) {
            if (_components != null) {
                for (int i = 0; i < _components.Length; i++) {
                    _components[i].OnHide(obj, phase);
                }
            }
        }

        void on_init() {
            if (_components != null) {
                for (int i = 0; i < _components.Length; i++) {
                    _components[i].OnInit();
                }
            }
        }

        void on_pause() {
            if (_components != null) {
                for (int i = 0; i < _components.Length; i++) {
                    _components[i].OnPause();
                }
            }
        }

        void on_resume() {
            if (_components != null) {
                for (int i = 0; i < _components.Length; i++) {
                    _components[i].OnResume();
                }
            }
        }

        void on_destroy() {
            if (_components != null) {
                for (int i = 0; i < _components.Length; i++) {
                    _components[i].OnDestroy();
                }
            }
        }
        #endregion
        #region dispose
        /// <summary>
        /// No-op unless initialized. If a component's OnDestroy throws, the finally block still
        /// clears the components and returns the view to GameObjectPool.
        /// </summary>
        public void Dispose() {
            if(!available)return;
            try {
                on_destroy();
            }
            finally {
                _components = null;
                available = false;
                if (view) {
                    GameObjectPool.Back(view);
                    view = null;
                }
            }
        }

        /// <summary>
        /// Unlike Dispose, this cancels pending tasks, runs even when not initialized (as long as a
        /// view exists), and destroys the view outright instead of pooling it.
        /// </summary>
        internal void Fin() {
            clear_fading();
            clear_enter();
            if (!view)
                return;
            try {
                on_destroy();
            }
            finally {
                _components = null;
                available = false;
                UnityEngine.Object.DestroyImmediate(view);
            }
        }

        #endregion

        private MediatorEvent _events;
        /// <summary>
        /// Null until init_mediator runs and again after Dispose or Fin.
        /// </summary>
        IMediatorComponent[] _components;
        private MediatorStatus _status = MediatorStatus.UnActive;

        /// <summary>
        /// Handle for the hide, pause or resume coroutine. At most one runs at a time, because each
        /// start cancels the previous one.
        /// </summary>
        private CoroutineTask _fading;
        /// <summary>
        /// Handle for the running show_process. Hide and Show cancel it through clear_enter.
        /// </summary>
        private CoroutineTask _enter;
        protected PPanel_Dll panel { get; private set; }
        private UIAnimation_Dll _animation;

        public ChildControl control { get; private set; }

        /// <summary>
        /// Placeholder transform in the parent view that an extraPrefab child replaces after
        /// loading.
        /// </summary>
        RectTransform _transformToReplace;
        /// <summary>
        /// Latest Show arguments. Calls made while loading overwrite them, so show_process uses the
        /// last ones.
        /// </summary>
        object _intent;
        object _intentposition;
        bool _breakshowprocess;
        public bool error { get; private set; }

        private Canvas _canvas;

        /// <summary>
        /// Called once after a hide finishes, then reset to null.
        /// </summary>
        public Action hideCallback;

        private RecycleList<CanvasRenderer> _culls;

        /// <summary>
        /// Cached label for ToString. A parent labelled "P" and a child named "C" give "P.C". It is
        /// built on first use and not rebuilt later.
        /// </summary>
        string _me;
        protected override Transform renderRoot {
            get { return transform; }
        }

        public override string ToString() {
            if (string.IsNullOrEmpty(_me)) {
                _me = parent != null ? parent + "." + name : name;
            }
            return _me;
        }
        /// <summary>
        /// Added to instantiated non-child views to record the prefab they came from.
        /// </summary>
        protected class MediatorSource : MonoBehaviour, IPrefabSource {
            public GameObject prefab { get; internal set; }
        }

        /// <summary>
        /// Loads one mediator's prefab, requires its Lua files, pre-warms pooled sub-prefabs and
        /// builds the view. The owner reads `view`, which stays null on failure.
        /// </summary>
        private class MediatorLoader {
            MediatorCore _mediator;

            PanelSetting_Panel _setting;

            GameObject _prefab;

            public GameObject view { get; private set; }

            public MediatorLoader(MediatorCore med, PanelSetting_Panel s) {
                _mediator = med;
                _setting = s;
            }
            
            /// <summary>
            /// Base, Free, Cover and Customized views are fresh instances kept across scene loads.
            /// A Child view is the sub-object named after the mediator, detached from a fresh
            /// instance whose wrapper is then destroyed. If prefabIsRoot is set or no such
            /// sub-object exists, the whole instance is kept. A Temporary view comes from the pool.
            /// Any other type throws.
            /// </summary>
            void create_view() {
                switch (_setting.mediatorType) {
                    case MediatorType.Base:
                    case MediatorType.Free:
                    case MediatorType.Cover:
                        case MediatorType.Customized:
                        view = GameObjectUtils.Instantiate(_prefab);
                        UnityEngine.Object.DontDestroyOnLoad(view);
                        MediatorSource temp = view.AddComponent<MediatorSource>();
                        temp.prefab = _prefab;
                        break;
                    case MediatorType.Child:
                        view = GameObjectUtils.Instantiate(_prefab);
                        if (_setting.prefabIsRoot)
                            return;
                        var child = view.transform.Find(_mediator.name);
                        if(!child)return;
                        GameObject o = view;
                        view = child.gameObject;
                        child.SetParent(null,false);
                        GameObjectUtils.DestroyImmediate(o);
                        break;
                    case MediatorType.Temporary:
                        view = GameObjectPool.Get(_prefab, LifeMode.LongLife);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            /// <summary>
            /// The prefab must load first. If it is missing, the Lua, pooling and view steps are
            /// all skipped.
            /// </summary>
            internal IEnumerator LoadAysn() {
                IEnumerator e = load_prefab();
                while (e.MoveNext()) yield return null;
                if (!_prefab) yield break;
                e = require_lua();
                while (e.MoveNext()) yield return null;
                e = cache_item_pool(_prefab);
                while (e.MoveNext()) yield return null;
                create_view();
            }

            /// <summary>
            /// The asset must be registered before loading. Then the loader is polled each frame
            /// until done.
            /// </summary>
            IEnumerator load_prefab() {
                string prefab = _setting.prefab;
                if (!pure.assetdb.AssetUtils.Contains<GameObject>(_setting.prefab)) {
                    GlobalLogger.Error( $"Meditor{_mediator.name}.prefab [{prefab}] is missing");
                    yield break;
                }
                var loader=pure.assetdb.AssetUtils.Load<GameObject>(prefab, _setting.lifeMode);
                while (!loader.isDone) yield return null;
                GameObject o = loader.asset;
                if (!o) {
                    GlobalLogger.Error($"Meditor{_mediator.name}.prefab [{prefab}] is missing");
                    yield break;
                }
                _prefab = o;
            }

            /// <summary>
            /// The root prefab is not instantiated here, because init is false. Only prefabs named
            /// by IPreInstantiatable components are created and then handed to the pool, so later
            /// Gets can reuse them.
            /// </summary>
            private static IEnumerator cache_item_pool(GameObject o) {
                using (var me = new RecycleListVO<GameObject>()) {
                    List<GameObject> temp = me.list;
                    IEnumerator e = instantiate_item(o, temp, false);
                    while (e.MoveNext()) yield return null;
                    for (int i = 0; i < temp.Count; i++) {
                        GameObjectPool.Back(temp[i]);
                    }
                }

            }


            /// <summary>
            /// Depth first: if the root lists A, and A lists B, then B is created before A, and
            /// both are added to `cache`.
            /// </summary>
            private static IEnumerator instantiate_item(GameObject prefab, ICollection<GameObject> cache, bool init) {
                IPreInstantiatable[] presets = prefab.GetComponentsInChildren<IPreInstantiatable>();
                for (int i = 0; i < presets.Length; i++) {
                    GameObject[] os = presets[i].GetInstantiatePrefabs();
                    for (int j = 0; j < os.Length; j++) {
                        IEnumerator e = instantiate_item(os[j], cache, true);
                        while (e.MoveNext()) yield return null;
                    }
                }
                if (init) {
                    GameObject o = GameObjectPool.Get(prefab, LifeMode.LongLife);
                    o.SetActive(true);
                    o.transform.SetParent(null, false);
                    cache.Add(o);
                }
                
            }
            /// <summary>
            /// Gathers the luaFile of every Lua setting in the panel tree, then requires them one
            /// per frame.
            /// </summary>
            IEnumerator require_lua() {
                using (RecycleListVO<string> locker = new RecycleListVO<string>()) {
                    List<string> temp = locker.list;
                    PanelSetting_Panel setting = _mediator.setting;
                    setting.Foreach((PanelTreeCore a)=>{
                        PanelSetting_Lua lua = a as PanelSetting_Lua;
                        if (lua != null) {
                            temp.Add(lua.luaFile);
                        }
                    }, true);
                    
                    for (int i = 0; i < temp.Count; i++) {
                        LuaManager.Require<LuaTable>(temp[i]);
                        yield return null;
                    }
                }
            }
            /// <summary>
            /// Synchronous version of LoadAysn, with the same checks and order but no yielding.
            /// </summary>
            internal void Read() {
                if (_setting == null) {
                    Debug.LogError($"{_mediator} setting is nil");
                }

                string prefab = _setting.prefab;
                if (!pure.assetdb.AssetUtils.Contains<GameObject>(_setting.prefab)) {
                    GlobalLogger.Error($"Meditor{_mediator.name}.prefab [{prefab}] is missing");
                    return;
                }

                GameObject o = pure.assetdb.AssetUtils.Read<GameObject>(_setting.prefab, _setting.lifeMode);
                if (!o) {
                    GlobalLogger.Error($"Meditor{_mediator.name}.prefab [{prefab}] is missing");
                    return;
                }

                _prefab = o;
                using (RecycleListVO<string> locker = new RecycleListVO<string>()) {
                    List<string> temp = locker.list;
                    PanelSetting_Panel setting = _mediator.setting;
                    setting.Foreach((a) => {
                        PanelSetting_Lua lua = a as PanelSetting_Lua;
                        if (lua != null) {
                            temp.Add(lua.luaFile);
                        }
                    }, true);

                    for (int i = 0; i < temp.Count; i++) {
                        LuaManager.Require<LuaTable>(temp[i]);
                    }
                }
                cache_item(_prefab);
                create_view();
            }

            /// <summary>
            /// Synchronous version of cache_item_pool.
            /// </summary>
            private static void cache_item(GameObject o) {
                using (var me = new RecycleListVO<GameObject>()) {
                    List<GameObject> temp = me.list;
                    read_item(o, temp, false);
                    for (int i = 0; i < temp.Count; i++) {
                        GameObjectPool.Back(temp[i]);
                    }
                }

            }


            private static void read_item(GameObject prefab, ICollection<GameObject> cache, bool init) {
                IPreInstantiatable[] presets = prefab.GetComponentsInChildren<IPreInstantiatable>();
                for (int i = 0; i < presets.Length; i++) {
                    GameObject[] os = presets[i].GetInstantiatePrefabs();
                    for (int j = 0; j < os.Length; j++) {
                        read_item(os[j], cache, true);
                    }
                }
                if (init) {
                    GameObject o = GameObjectPool.Get(prefab, LifeMode.LongLife);
                    o.SetActive(true);
                    o.transform.SetParent(null, false);
                    cache.Add(o);
                }
                
            }
        }
    }
    

    /// <summary>
    /// Registry that maps each MediatorType to a constructor of a concrete mediator class.
    /// </summary>
    public static class MediatorFactory {
        /// <summary>
        /// Registering the same type twice throws, because Dictionary.Add rejects duplicate keys.
        /// </summary>
        public static void Add<T>(MediatorType type) where T : MediatorCore, new() {
            baseFactory.Add(type, () => new T());
        }
        
        public static MediatorCore CreateInstance(PanelSetting_Panel setting) {
            return CreateMediator(setting.mediatorType);
        }
        /// <summary>
        /// Returns null for a type with no registered constructor.
        /// </summary>
        public static MediatorCore CreateMediator(MediatorType t) {
            Func<MediatorCore> func;
            return baseFactory.TryGetValue(t, out func) ? func() : null;
        }
        static readonly Dictionary<MediatorType, Func<MediatorCore>> baseFactory =
            new Dictionary<MediatorType, Func<MediatorCore>>(new MediatorTypeComparer());


    }
}
