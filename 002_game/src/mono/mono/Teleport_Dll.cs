/*
 * Manages teleport points in a scene through a static registry. Points are added at scene start,
 * removed on disable and cleared when EntityManager clears. Static queries pick teleports for an
 * entity by position, by target scene or by nearest distance. MoveToEntrance places an entity at
 * an entrance, waiting for the entrance to register if needed. Teleport-type points also create an
 * entity that is registered with EntityManager, and also with MapManager when an icon generator
 * exists. Whether a point is usable or its label is shown comes from behaviour-tree limitations
 * evaluated in is_active, or from a fixed value.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.ai.scenetree;
using game.manager;
using game.mono.ai;
using game.mono.data;
using game.mono.range;
using game.ui;
using pure.behavior;
using pure.runtime;
using pure.ticker;
using pure.refactor.attributes;
using pure.utils.memory;
using pure.utils.events.simple;
using UnityEngine;
using UnityEngine.UI;

namespace game.mono.mono
{
    public abstract class Teleport_Dll : AwakableMono
    {
        /// <summary>
        /// Scene entity for a Teleport-type point. Each tick it shows the nearby prompt when the
        /// player may use the point. With visibleAsActive, it also switches the point's renderers
        /// to match its active state.
        /// </summary>
        class teleport_entity : StaticEntityBase
        {
            private bool _visible;
            private readonly bool _hasDialog;
            private Teleport_Dll _tele;
            private readonly Renderer[] _renders;

            /// <summary>
            /// Radius is fixed at 2, and nearby data comes from the owning point.
            /// </summary>
            public teleport_entity(Teleport_Dll t, NearbyData near) : base(t.transform)
            {
                entityType = EntityType.Teleport;
                _tele = t;
                radius = 2;
                // True when any child has NpcDialogData_Dll; such points always show the nearby
                // prompt.
                _hasDialog = t.GetComponentInChildren<NpcDialogData_Dll>();
                nearbyData = near;
                set_nearby_visible(_hasDialog);
                if (_tele.visibleAsActive) {
                    _renders = t.GetComponentsInChildren<Renderer>();
                }

                // Starts true, so renderers are only switched once the point first turns inactive.
                _visible = true;
            }

            public override void Tick(double now)
            {
                base.Tick(now);

                if (_hasDialog) {
                    set_nearby_visible(true);
                    // Points with a dialog return before update_visible, so their renderers are
                    // never toggled.
                    return;
                }

                var p = SceneCenter.followTarget as IModelEntity;
                if (p != null && _tele.can_use(p)) {
                    set_nearby_visible(true);
                }
                else {
                    set_nearby_visible(false);
                }

                update_visible();
            }

            private void update_visible()
            {
                if (!(SceneCenter.followTarget is IModelEntity)) return;
                var player = (IModelEntity) SceneCenter.followTarget;
                if (!_tele.visibleAsActive) return;
                var b = _tele.is_active(player, _tele.limitation);
                // Renderers are touched only when the state changes.
                if (b == _visible) return;
                _visible = b;
                foreach (var render in _renders) {
                    render.enabled = b;
                }
            }

            private void set_nearby_visible(bool val)
            {
                if (nearbyData != null) {
                    nearbyData.visible = val;
                }
            }
        }

        private static readonly List<Teleport_Dll> teleports = new List<Teleport_Dll>();

        static Teleport_Dll()
        {
            // Removing first keeps a single subscription of this list's Clear.
            EntityManager.ClearCallback -= teleports.Clear;
            EntityManager.ClearCallback += teleports.Clear;
        }

        public static bool TryGetTeleportUnderPosition(IModelEntity entity, out Teleport_Dll tel)
        {
            // Returns the first registered point, in registration order, whose range contains the
            // entity and whose limitation passes.
            for (var i = 0; i < teleports.Count; i++) {
                if (!teleports[i].IsAvailable(entity)) continue;
                tel = teleports[i];
                return true;
            }

            tel = null;
            return false;
        }

        public static bool TryFind(IModelEntity entity, int targetScene, IList<Teleport_Dll> to)
        {
            // Unlike the nearest search, any point type matches here. The list is cleared first,
            // and true means at least one point was added.
            to.Clear();
            for (var i = 0; i < teleports.Count; i++) {
                var tel = teleports[i];
                if (tel.targetScene != targetScene || !tel.can_use(entity)) continue;
                to.Add(tel);
            }

            return to.Count > 0;
        }

        public static bool TryFindNearestTeleport(IModelEntity entity, int targetScene, out Teleport_Dll tel)
        {
            Teleport_Dll finder = null;
            float distance = float.MaxValue;
            for (var i = 0; i < teleports.Count; i++) {
                var t = teleports[i];
                if (t.type != TeleportType.Teleport || t.targetScene != targetScene || !t.can_use(entity)) continue;
                var vec = entity.position - t.transform.position;
                var mag = vec.sqrMagnitude;
                // Squared distances avoid a square root and keep the same order: points at 3 and 4
                // units compare as 9 and 16. The strict test keeps the earlier point on ties.
                if (mag >= distance) continue;
                finder = t;
                distance = mag;
            }

            tel = finder;
            // The implicit bool conversion makes this false when no point was found.
            return finder;
        }

        private static bool tryfind_entrance(long entranceId, out Teleport_Dll tel)
        {
            for (int i = 0, count = teleports.Count; i < count; i++) {
                if (entranceId != teleports[i].id || teleports[i].type != TeleportType.Entrance) continue;
                tel = teleports[i];
                return true;
            }

            tel = null;
            return false;
        }

        private static readonly SimpleEvent<long, Teleport_Dll> delayEnter = new SimpleEvent<long, Teleport_Dll>();

        public static void MoveToEntrance(IModelEntity en, long entranceId)
        {
            Teleport_Dll tele;
            // When the entrance is already registered, the entity moves at once to a random spot
            // in its range.
            if (tryfind_entrance(entranceId, out tele)) {
                move_to(entranceId, tele);
            }
            else {
                // The entrance is not registered yet. The matching entrance's OnSceneStart raises
                // delayEnter, which runs move_to.
                delayEnter.AddListener(move_to);
            }

            void move_to(long a, Teleport_Dll b)
            {
                // Only a raise with a matching id moves the entity and removes this listener.
                if (a == entranceId) {
                    en.MoveTo(b.RandomPosition());
                    // The entity faces the entrance's yaw.
                    en.orientation = b.transform.eulerAngles.y;
                    delayEnter.RemoveListener(move_to);
                }
            }
        }

        [EnumDescriptor()] public TeleportType type = TeleportType.Entrance;
        public Range_Data range = new Range_Data();
        public MapStyle[] mapStyles = new MapStyle[0];
        [ComponentGUID(ComponentGUIDAttribute.Mode.Stable)] public long id;

        public NearbyData nearbyData;

        public float detectInterval = .5f;

        public int targetScene;
        public long targetEntrance;

        public bool visibleAsActive;

        private teleport_entity _entity;

        private string _name;

        internal string placeName {
            get {
                if (string.IsNullOrEmpty(_name)) {
                    // Cached once non-empty; an empty table result is read again on the next
                    // access.
                    _name = DataManager.ReadTypeData<int, string>("Place", targetScene, "name");
                }

                return _name;
            }
        }


        public SceneActData_Dll limitation;
        public SceneActData_Dll labelLimitation;
        public TeleportActiveMode activeMode;
        public bool activeValue;

        /// <summary>
        /// Shared by every is_active call and disposed after each tree update.
        /// </summary>
        private SceneInput _input = new SceneInput();
        private SceneOutput _output = new SceneOutput();

        public override void OnSceneStart()
        {
            // The check keeps repeated scene starts from adding the point twice.
            if (!teleports.Contains(this)) {
                teleports.Add(this);
            }

            // Moves an entity that MoveToEntrance left waiting for this entrance.
            if (type == TeleportType.Entrance) delayEnter.Invoke(id, this);

            if (type == TeleportType.Teleport) {
                make_entity();
            }
        }

        private void make_entity()
        {
            if (_entity != null) return;
            // An icon generator on the object takes priority; otherwise one is built from
            // mapStyles. With neither, the entity is not added to MapManager.
            IMapIconGenerator gen = GetComponent<IMapIconGenerator>();
            if (gen == null) {
                if (mapStyles != null && mapStyles.Length > 0) {
                    gen = new map_generator(mapStyles, this);
                }
            }

            _entity = new teleport_entity(this, nearbyData) {id = id};
            if (gen != null) {
                _entity.mapGenerator = gen;
                MapManager.Add(_entity);
            }

            // Every created entity is added to EntityManager, and its id is the point's id.
            EntityManager.Add(_entity);
        }

        private class map_icon : MapIconBase
        {
            private readonly Text _text;
            private readonly Teleport_Dll _teleport;
            private readonly MapStyle _style;

            public map_icon(MapStyle st, Teleport_Dll tel, ISceneObject en, MapContainer_Dll con, int moduleId) :
                base(en, con, false, moduleId)
            {
                _teleport = tel;
                _style = st;
                // The pooled element has scene lifetime and starts inactive.
                var element = GameObjectPool.Get(st.prefab, LifeMode.SceneLife);
                GameObjectUtils.SetActive(element, false);
                transform = element.GetComponent<RectTransform>();
                transform.name = tel.name;
                _text = element.GetComponentInChildren<Text>();
            }

            public override bool UpdateNow(double now, IModelEntity host)
            {
                var a = _style.range.InRange(host.position, entity.position);
                // The label is refreshed only when the in-range state flips. It changes only on
                // becoming active, because update_text returns otherwise.
                if (a != active) {
                    active = a;
                    update_text(host);
                }

                return a;
            }

            private void update_text(IModelEntity host)
            {
                if (!_text) return;
                if (!active) return;

                var b = _teleport.is_label_visible(host);
                // The place name shows only while labelLimitation passes for the host; otherwise
                // the label reads ???.
                _text.text = b
                    ? _teleport.placeName
                    : "???";
            }
        }

        private class map_generator : IMapIconGenerator
        {
            private readonly Teleport_Dll _tel;
            private readonly MapStyle[] _styles;

            public map_generator(MapStyle[] prefab, Teleport_Dll tel)
            {
                _styles = prefab;
                _tel = tel;
            }

            public IMapIcon Create(MapContainer_Dll map, ISceneObject en)
            {
                for (int i = 0; i < _styles.Length; i++) {
                    var st = _styles[i];
                    // Uses the first style with a prefab whose mapType shares a bit with the map's
                    // size. Returns null when none matches.
                    if (!st.prefab || (st.mapType & map.sizeType) == 0) continue;
                    return new map_icon(st, _tel, en, map, st.moduleId);
                }

                return null;
            }

            public bool Visible(ISceneObject self, MapSize size, Vector3 to)
            {
                for (var i = 0; i < _styles.Length; i++) {
                    var st = _styles[i];
                    if (!st.prefab || (st.mapType & size) == 0) continue;
                    // Only the first matching style's range decides, even if later styles would
                    // also match.
                    return st.range.InRange(to, self.position);
                }

                return false;
            }
        }

        private Vector3 RandomPosition()
        {
            return range.GetRandomPosition(transform.position);
        }

        public bool IsAvailable(IModelEntity p)
        {
            return InArea(p.position) && can_use(p);
        }

        public bool InArea(Vector3 p)
        {
            // Rebirth points never count as being in the area.
            return type != TeleportType.Rebirth &&
                   range.InRange(p, transform.position);
        }

        private bool can_use(game.ai.entity.IModelEntity en)
        {
            return is_active(en, limitation);
        }

        private bool is_label_visible(IModelEntity en)
        {
            return is_active(en, labelLimitation);
        }

        private bool is_active(IModelEntity en, SceneActData_Dll lim)
        {
            // In ByValue mode, activeValue decides alone, ignoring the entity and the limitation.
            // With no limitation, a non-null entity is always active.
            if (activeMode == TeleportActiveMode.ByValue) {
                return activeValue;
            }

            if (en == null) return false;
            if (lim) {
                var control = lim.GetControl();
                _input.root = control;
                _input.host = en;
                _input.now = en.time.time;
                _input.workData = control.GetWorkData();
                // The limitation's tree runs once with the entity's current time. Only Success
                // counts as active; any other status counts as inactive.
                var status = control.Update(_input, _output);
                _input.Dispose();
                _output.Dispose();
                return status == BehaviorStatus.Success;
            }

            return true;
        }

        protected void OnDisable()
        {
            // Only the registry entry is removed here; the created entity is disposed in
            // OnDestroy.
            teleports.Remove(this);
        }

        protected void OnDestroy()
        {
            if (_entity == null) return;
            _entity.Dispose();
            _entity = null;
        }
    }
}
