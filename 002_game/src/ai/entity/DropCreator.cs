/*
 * Turns drop data into a scene entity over several frames. Start registers the creator with the
 * main-thread ticker, and each Tick advances one coroutine step. The coroutine loads the prefab,
 * waits for the drop's begin time, builds a pooled object and a LuaEntity, and attaches the
 * auxiliary matching the drop type. The creator unregisters itself when the coroutine ends. If the
 * source reports the drop as picked before the entity exists, the object goes back to the pool and
 * no entity is created.
 */
using System;
using System.Collections;
using game.ai.auxliliary;
using game.manager;
using game.mono.data;
using game.ui;
using pure.assetdb;
using pure.physic;
using pure.scene.asset;
using pure.ticker;
using pure.utils.color;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.entity
{
    public class DropCreator : ITicker
    {
        /// <summary>
        /// Cast from the integer dropType: 0 is Normal and 1 is Interactive. Any other value throws
        /// when the entity is set up.
        /// </summary>
        private enum drop_type
        {
            Normal,
            Interactive
        }

        private long _id;
        private readonly string _text;
        private readonly Color _color;
        private GameObject _prefab;
        private readonly Vector3 _src;
        private readonly Vector3 _dst;
        private readonly drop_type _dropType;
        private readonly double _begtime;
        private IEnumerator _process;
        private readonly IDropData _source;

        internal DropCreator(IDropData data)
        {
            _source = data;
            _id = data.id;
            _text = data.text;
            _src = data.src;
            _dst = data.dst;
            _begtime = data.begtime;
            _color = data.color.StringToColor();
            // Only builds the coroutine; nothing loads until Tick calls MoveNext.
            _process = load_process(data.prefab);
            _dropType = (drop_type) data.dropType;
        }

        internal void Start()
        {
            EntityManager.mainThread.Add(this);
        }

        public void Tick(double now)
        {
            // One step per tick. A finished or missing process removes the creator.
            if (_process == null || !_process.MoveNext())
                EntityManager.mainThread.Remove(this);
        }

        private IEnumerator load_process(string file)
        {
            var loader = new PrefabLoader();
            var e = loader.Load(file, AssetLife.SceneLife);
            while (e.MoveNext()) yield return null;
            // A failed load ends the process with nothing created.
            if (!loader.prefab)
            {
                yield break;
            }

            this._prefab = loader.prefab;

            e = drop_process();
            while (e.MoveNext()) yield return null;
        }

        private IEnumerator drop_process()
        {
            // wait until time arrive, or pick
            double now;
            // Polls the clock each frame until the begin time passes, and gives up if the drop is
            // picked in the meantime.
            while (true)
            {
                now = SystemTime.GetTime();
                if (now > _begtime)
                {
                    break;
                }

                if (this._source.isPicked())
                {
                    yield break;
                }
                yield return null;
            }

            var o = GameObjectPool.Get(_prefab, LifeMode.SceneLife);
            if (!o)
            {
                yield break;
            }

            // Kept inactive during setup, with the bone effect off and cleared, so nothing shows
            // before the entity is placed.
            GameObjectUtils.SetActive(o, false);
            var bone = o.GetComponent<FbxBone_Dll>();
            if (bone)
            {
                bone.enabled = false;
                bone.prefab = null;
            }

            var root = (SceneCenter.root) ? SceneCenter.root.transform : null;
            o.transform.SetParent(root, false);
            var data = o.GetComponent<DropData_Dll>();
            // Objects without DropData_Dll go back to the pool.
            if (!data)
            {
                GameObjectPool.Back(o);
                yield break;
            }

            if (this._source.isPicked())
            {
                GameObjectPool.Back(o);
                yield break;
            }

            // create entity
            var en = new LuaEntity
            {
                physicStatus = PhysicMode.UseGravity | PhysicMode.UseGeometry,
                id = this._id,
                entityType = EntityType.Drop,
                nearbyData = data.nearbyData,
            };

            en.time = GameTicker.GetTime();

            // add renderer
            var rf = o.GetComponent<IRendererFactory>();
            IModelRenderer renderer;

            if (rf == null)
            {
                renderer = new SingleRenderer(o)
                {
                    clearObjectAsDisposed = true
                };
            }
            else
            {
                renderer = rf.Create(o, true);
            }


            en.Attach(renderer);
            en.MoveTo(_src);
            o.transform.position = _src;

            // Collider size sets radius and height; see get_collide.
            get_collide(o, out var r, out var h);
            en.radius = r;
            en.height = h;

            GameObjectUtils.SetActive(o, true);
            EntityManager.Add(en);
            switch (_dropType)
            {
                case drop_type.Normal:
                    // The drop curve plays only if fewer than 10 units have passed since the begin
                    // time. An older drop jumps straight to its destination.
                    if (now - _begtime < 10)
                    {
                        var curve = o.GetComponent<IDropCurve>();
                        var e = curve.Drop(en, _source);
                        while (e.MoveNext())
                        {
                            // Picked mid-flight: the entity is marked for disposal and no
                            // auxiliary is attached.
                            if (this._source.isPicked())
                            {
                                en.MarkWillDispose();
                                yield break;
                            }

                            // Something else marked the entity for end-of-frame disposal, so stop
                            // before attaching anything.
                            if (en.disposeAtEndFrame)
                                yield break;
                            yield return null;
                        }
                    }
                    else
                    {
                        en.MoveTo(_dst);
                    }

                    if (en.disposeAtEndFrame)
                        yield break;

                    // The entity clock is read again after the curve, which can span many frames.
                    en.time = GameTicker.GetTime();
                    en.Attach(new Aux_Physic()).ChangeModel(o);

                    en.mode = ActionMode.Idle;
                    en.Attach(new Aux_Drop(data, this._source));
                    break;
                case drop_type.Interactive:
                    en.Attach(new Aux_Physic()).ChangeModel(o);
                    en.mode = ActionMode.Idle;
                    en.Attach(new Aux_InteractiveDrop(data, this._source));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Every drop type ends at the destination, including interactive ones, which
            // Aux_InteractiveDrop then moves to the dropper's bone.
            en.MoveTo(_dst);
            o.transform.position = _dst;


            // A label needs both text and a label target on the data.
            if (!string.IsNullOrEmpty(_text) && data.label)
            {
                en.Attach(new SimpleLabel(data.label, this._text, this._color));
            }

            // The bone effect is enabled only now, after placement, and only when the data has an
            // effect prefab.
            if (data.effectPrefab && bone)
            {
                bone.prefab = data.effectPrefab;
                bone.enabled = true;
            }

            // A map icon generator anywhere in the children also registers the entity on the map,
            // which Exit in either drop auxiliary undoes.
            var g = o.GetComponentInChildren<IMapIconGenerator>();
            if (g != null)
            {
                en.mapGenerator = g;
                MapManager.Add(en);
            }
        }

        /// <summary>
        /// Radius is half the larger horizontal bounds extent of the first collider found: a size
        /// of (1, 3, 0.6) gives radius 0.5 and height 3. Without a collider, the radius is 0.2 and
        /// the height 2.
        /// </summary>
        private static void get_collide(GameObject o, out float r, out float h)
        {
            var c = o.GetComponentInChildren<Collider>();
            if (c)
            {
                var bounds = c.bounds;
                var size = bounds.size;
                r = Mathf.Max(size.x, size.z) * 0.5f;
                h = size.y;
            }
            else
            {
                h = 2;
                r = 0.2f;
            }
        }
    }
}
