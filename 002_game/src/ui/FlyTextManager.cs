/*
 * Shows floating combat text for a hit that Lua describes between two entities. FlyTextManager.Fly
 * resolves both entity ids. It drops the hit when either entity is missing or inactive, or when
 * the target is an NPC with showBloodFly off. Otherwise it hands a FlyTextUnit to the Aux_FlyText
 * attached to the target, creating that attachment on first use. Aux_FlyText spaces out starts per
 * target using FlyTextManager.interval. Each started FlyTextUnit registers with the main thread
 * ticker and steps a coroutine that loads the style and content prefabs, assembles them on the
 * FloatText layer, animates them along curves, then returns pooled objects and disposes the Lua
 * table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using game.ai.entity;
using game.manager;
using game.mediator;
using game.mono.data;
using pure.assetdb;
using pure.entity.interfaces;
using pure.lua;
using pure.stateMachine;
using pure.stateMachine.interfaces;
using pure.ticker; 
using pure.ui;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.utils.memory;
using XLua;
using UnityEngine;

namespace game.ui
{
    /// <summary>
    /// Per-target queue that keeps starts of fly texts more than FlyTextManager.interval apart;
    /// _prev holds the time of the last start and is shared by Fly and Tick.
    /// </summary>
    public class Aux_FlyText: IAuxInternalTick
    {
        private Queue<FlyTextUnit> _units = new Queue<FlyTextUnit>();

        /// <summary>
        /// Target entity, read for its clock in Fly and its mode in Tick, so it must be set through
        /// SetEntity before either runs.
        /// </summary>
        private IModelEntity _entity;

        /// <summary>
        /// The cast throws InvalidCastException if v is not an IModelEntity.
        /// </summary>
        public void SetEntity(IEntity v)
        {
            _entity = (IModelEntity)v;
        }

        public void Fly(FlyTextUnit u)
        {
            // Overflow rule: with 10 units waiting, the oldest is started at once to make room, so
            // Fly never grows the queue past 10.
            if (_units.Count == 10)
            {
                _units.Dequeue().Start();
            }

            var now = _entity.time.time;
            // If more than interval has passed since the last start, u starts immediately;
            // otherwise it waits for Tick. Example: with interval 0.1 and the last start at 5.00,
            // a call at 5.05 queues u, while a call at 5.15 starts it.
            if (now - _prev > FlyTextManager.interval)
            {
                _prev = now;
                u.Start();
            }
            else
                _units.Enqueue(u);
        }
        
        public void Enter()
        {
            
        }

        public void Exit()
        {
        }

        private double _prev;
        public void Tick(double now)
        {
            if (_units.Count == 0)
                return;

            // When the target is dead, everything left is started in one go instead of being
            // spaced out.
            if (_entity.mode == ActionMode.Dead)
            {
                while (_units.Count > 0)
                {
                    _units.Dequeue().Start();
                }
                return;
            }
            
            // At most one queued unit starts per tick, and only once the interval has elapsed.
            if (now - _prev > FlyTextManager.interval)
            {
                _prev = now;
                var u = _units.Dequeue();
                u.Start();
            }
        }
    }

    /// <summary>
    /// Lua-facing entry points; the interval set here is read by every Aux_FlyText.
    /// </summary>
    [LuaCallCSharp]
    [LuaNameSpace]
    public static class FlyTextManager
    { 
        /// <summary>
        /// Minimum gap between two fly texts on one target, compared against entity time; defaults
        /// to 0.1 and changes only through SetInterval.
        /// </summary>
        public static float interval { get; private set; }=0.1f; 

        /// <summary>
        /// The text is placed at sideB and its offsets are rotated by the direction from sideA to
        /// sideB; either lookup may yield null, which do_fly handles.
        /// </summary>
        [LuaNameSpace]
        public static void Fly(long sideA,long sideB, LuaTable tb)
        {
            var a = EntityManager.Find<IModelEntity>(sideA);
            var b = EntityManager.Find<IModelEntity>(sideB);

            do_fly(a,b,tb);
        }

        [LuaNameSpace]
        public static void SetInterval(float v)
        {
            interval = v;
        }

        private static void do_fly(IModelEntity a, IModelEntity b, LuaTable tb)
        {
            // A missing entity and an inactive one are treated alike: the hit is dropped.
            a = a != null && a.active ? a : null;
            b = b != null && b.active ? b : null;

            if (a == null || b == null)
                return;

            if (tb == null)
                return;
            
            bool show = true;
            // Only NPC data can switch the text off; any other data leaves show true.
            var id = b.data as Aux_Npc;
            if (id != null)
            {
                show = id.showBloodFly;
            } 
            if (!show)
                return;
            
            // The throttle lives on the target, so texts on different targets never delay each
            // other.
            var aux = b.GetAttach<Aux_FlyText>();
            if (aux == null)
            {
                aux=b.Attach<Aux_FlyText>(new Aux_FlyText());
            } 
            aux.Fly(new FlyTextUnit(a,b,tb));
        }
    }

    /**
     * 飘血效果
     */
    public class FlyTextUnit: ITicker
    {
        /// <summary>
        /// Style is the single container prefab that must hold the PBloodText_Dll; Content units
        /// are pieces parented inside it.
        /// </summary>
        private enum UnitType
        {
            Style,
            Content,
        }

        /// <summary>
        /// Read from the Lua valueType field as 0 None, 1 Int, 2 String; any other number makes
        /// load throw.
        /// </summary>
        private enum ValueType
        {
            None, 
            Int, 
            String,
        }

        /// <summary>
        /// One prefab to load and place: skin is the asset name, prefab the loaded asset (possibly
        /// replaced), go the pooled instance, and process the load_unit coroutine while it is
        /// pending.
        /// </summary>
        private class Unit
        {
            public UnitType type;
            public ValueType valueType;
            public string skin;
            public GameObject prefab;
            public GameObject go;
            public int intVal;
            public string strVal;
            public IEnumerator process;
        }

        /// <summary>
        /// Content units, rented from ListPool and released at the end of load_process.
        /// </summary>
        private List<Unit> _units = ListPool<Unit>.Get();

        private IModelEntity _sideA;

        private IModelEntity _sideB;

        private IEnumerator _iter;

        private LuaTable _lua;

        /// <summary>
        /// Style unit whose instance becomes the root that put_value fills.
        /// </summary>
        private Unit _container;

        /// <summary>
        /// Set by load on missing data or a missing prefab; load_process then stops without showing
        /// anything.
        /// </summary>
        private bool _loadError;
        
        internal FlyTextUnit(IModelEntity a, IModelEntity b, LuaTable lua)
        {
            _sideA = a;
            _sideB = b;
            _lua = lua;
        }

        /// <summary>
        /// Adds itself to the ticker and creates the coroutine in the same call, so the first Tick
        /// finds _iter set.
        /// </summary>
        internal void Start()
        {
            GameTicker.mainThreadTicker.Add(this);
            _iter = load_process();
        }

        /// <summary>
        /// Advances the coroutine once per tick and unregisters when it finishes or was never set.
        /// </summary>
        void ITicker.Tick(double now)
        {
            if (_iter!=null && _iter.MoveNext())
                return;

            _iter = null;
            GameTicker.mainThreadTicker.Remove(this);
        }

        private IEnumerator load_process()
        {
            // Stops early when there is no camera or the target is off screen, so nothing is
            // loaded for hits that cannot be seen.
            Camera worldCamera = SceneCenter.mainCamera;
            if (worldCamera == null) worldCamera = Camera.main;
            if (!worldCamera)
                yield break;

            if (!VectorMath.InCamera(worldCamera, _sideB.position))
            {
                yield break;
            }

            
            
            var ly = get_layer();
            if (ly == null)
            {
                GlobalLogger.Error("no fly text layer");
                yield break;
            }

            // Loading may span several frames; while it is unfinished, this coroutine yields too.
            var e = load();
            while (e.MoveNext())
                yield return null;
            
            if (_loadError)
                yield break;

            var text = put_value(ly);
            if (!text)
                yield break;

            var o = text.gameObject;

            Vector3 v0, v1;
            // CalcOffset fills the start and end offsets from the target height; both are then
            // rotated by the orientation of the vector from A to B.
            text.CalcOffset(_sideB.height,out v0,out v1);
            var angle = VectorMath.CalcOrientation(_sideB.position - _sideA.position);
            // A NaN orientation is replaced by a random angle in [0, 360).
            if (float.IsNaN(angle))
            {
                angle = 360*(float)GameTicker.systemRandom.NextDouble();
            }
            
            v0 = VectorMath.Rotate(v0, angle);
            v1 = VectorMath.Rotate(v1, angle);
            
            var start =_sideB.position+ v0;
            var end =_sideB.position + v1;
            
            
            var startTime = Time.time;

            // Example: duration 0.8 gives invDuration 1.25; 0.4 s after start, percent is 0.5 and
            // each axis is lerped between start and end by its own curve's value at 0.5.
            var invDuration = 1f / text.duration;
            var cs = text.corrdCurves;
            while (true)
            {
                var now = Time.time;
                if (now - startTime > text.duration)
                    break;

                var percent = (now - startTime) * invDuration;

                Vector3 pos = new Vector3();

                for (var i = 0; i < 3; i++)
                {
                    pos[i] = Mathf.Lerp(start[i], end[i], cs[i].Evaluate(percent));
                }

                Vector2 anchor;
                // If the point cannot be mapped onto the layer, the animation ends early and the
                // cleanup below still runs.
                if (!CanvasManager.TryWorldToUI(pos, worldCamera, ly, out anchor))
                {
                    break;
                }

                text.rectTransform.anchoredPosition = anchor;

                var scale = text.scaleCurve.Evaluate(percent);
                text.rectTransform.localScale = Vector3.one * scale;

                var alpha = text.alphaCurve.Evaluate(percent);
                text.SetAlpha(alpha);

                yield return null;
            }

            // Cleanup runs once the animation loop ends: content instances and the root go back to
            // the pool, the list goes back to ListPool, and the Lua table is disposed.
            for(var i=0; i < _units.Count;i++)
            {
                GameObjectPool.Back(_units[i].go);
            }
            
            GameObjectPool.Back(o);
            ListPool<Unit>.Release(_units);
            _units = null;
            _lua.Dispose();
        }


        /// <summary>
        /// Builds the style unit plus one content unit per Lua entry in a temporary pooled list,
        /// loads all prefabs side by side, then splits them into _container and _units.
        /// </summary>
        private IEnumerator load()
        {
            using (var locker = new RecycleListVO<Unit>())
            {
                var temp = locker.list;

                // A missing or empty style falls back to BloodTextStyle_0.
                var prefab = _lua.Get<string>("style");
                if (string.IsNullOrEmpty(prefab))
                {
                    prefab = "BloodTextStyle_0";
                }

                temp.Add(new Unit()
                {
                    type = UnitType.Style,
                    skin = prefab,
                });
                
                var list = _lua.Get<object[]>("list");
                if (list == null)
                {
                    _loadError = true;
                    GlobalLogger.Error("no list");
                    yield break;
                }

                for (var i = 0; i < list.Length; i++)
                {
                    var tb = list[i] as LuaTable;
                    // Entries that are not tables are skipped silently, unlike an entry with no
                    // style, which aborts the load.
                    if(tb==null)
                        continue;

                    var u = new Unit()
                    {
                      skin = tb.Get<string>("style"),
                      type = UnitType.Content,
                    };

                    if (string.IsNullOrEmpty(u.skin))
                    {
                        _loadError = true;
                        GlobalLogger.Error(string.Format("contents[{0}].style lost", i));
                        yield break;
                    }

                    u.valueType = (ValueType) tb.Get<int>("valueType");

                    switch (u.valueType)
                    {
                        case ValueType.Int:
                            u.intVal = tb.Get<int>("value");
                            break;
                        case ValueType.String:
                            u.strVal = tb.Get<string>("value");
                            break;
                        case ValueType.None:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // An Int value of 0 is dropped, so a zero hit shows only the remaining units.
                    if(u.valueType==ValueType.Int && u.intVal==0)
                        continue;
                    
                    temp.Add(u);
                }


                // Every unit gets its loader before any is stepped, so all loads proceed together.
                for (var i=0; i < temp.Count; i++)
                {
                    var u = temp[i];
                    u.process = load_unit(u);
                }

                // Each pass steps every pending loader once. load_unit clears unit.process just
                // before it finishes, so a unit that completes in this pass is taken from the pool
                // and no longer counts as pending. The loop ends when every process is null, and a
                // finished unit with no prefab aborts the whole load.
                while (true)
                {
                    bool done=true;

                    for (var i = 0; i < temp.Count; i++)
                    {
                        var u = temp[i];

                        if (u.process != null && !u.process.MoveNext())
                        {
                            if (!u.prefab)
                            {
                                GlobalLogger.Error(string.Format("{0} {1} lost",i,u.skin));
                                _loadError = true;
                                yield break;
                            }
                            u.go = GameObjectPool.Get(u.prefab, LifeMode.SceneLife);
                        }

                        if (u.process != null)
                            done = false;
                    }

                    if (done)
                        break;
                    yield return null;
                }

                for (var i=0; i < temp.Count; i++)
                {
                    var u = temp[i];
                    if (u.type == UnitType.Style)
                    {
                        _container = u;
                    }
                    else
                    {
                        _units.Add(u);
                    }
                }
            }
        }

        /// <summary>
        /// Waits for PrefabLoader; when the target is the scene follow target, it swaps in the
        /// prefab's FlyTextReplacement_Dll replacement if one is set.
        /// </summary>
        private IEnumerator load_unit(Unit unit)
        {
            var loader = new PrefabLoader();
            var e= loader.Load(unit.skin, AssetLife.SceneLife);
            while (e.MoveNext())
                yield return null;

            // Cleared before the prefab is stored, so the loop in load sees this unit as done on
            // the same MoveNext that ends it.
            unit.process = null;
            var p = loader.prefab;
            if (!p)
                yield break;
            
            if (_sideB == SceneCenter.followTarget)
            {
                var rp = p.GetComponent<FlyTextReplacement_Dll>();
                if (rp && rp.replacement)
                {
                    p = rp.replacement;
                }
            }
            
            unit.prefab = p;
        }
        
        /// <summary>
        /// Attaches the style root to the layer, writes each content value through its IValueField
        /// component, parents the content under the root and activates everything; returns null if
        /// the root has no PBloodText_Dll.
        /// </summary>
        private PBloodText_Dll put_value(Layer ly)
        {
            var root = _container.go;

            var text = root.GetComponentInChildren<PBloodText_Dll>();
            if (!text)
            {
                GlobalLogger.Error(String.Format("{0} has no BloodText",root));
                return null;
            }
            var tf = root.transform;
            // Passing false keeps local position, rotation and scale; placement comes later from
            // anchoredPosition.
            tf.SetParent(ly.rect,false);

            for (var i = 0; i < _units.Count; i++)
            {
                var unit = _units[i];

                switch (unit.valueType)
                {
                    case ValueType.None:
                        break;
                    case ValueType.Int:
                        // A content prefab without a matching IValueField is still shown, just
                        // without its value.
                        var intVal = unit.go.GetComponent<IValueField<int>>();
                        if (intVal != null)
                        {
                            intVal.SetValue(unit.intVal);
                        }

                        break;
                    case ValueType.String:
                        var strVal = unit.go.GetComponent<IValueField<string>>();
                        if (strVal != null)
                        {
                            strVal.SetValue(unit.strVal);
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                unit.go.transform.SetParent(tf, false);
                
                //如果启动时active=false进入池会无法自动进入OnEnable
                GameObjectUtils.SetActive(unit.go, true);
            }

            //如果启动时active=false进入池会无法自动进入OnEnable
            GameObjectUtils.SetActive(root, true);
            
            return text;
        }

        /// <summary>
        /// Null when there is no scene group or the group has no FloatText layer.
        /// </summary>
        private static Layer get_layer()
        {
            var sceneGroup = CanvasManager.sceneGroup;
            
            var ly = sceneGroup == null ? null : sceneGroup.GetLayerByName("FloatText");
            
            return ly;
        }
    }
}
