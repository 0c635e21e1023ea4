/*
 * Keeps a list of map guides, each naming a destination the followed character should be pointed
 * towards: a scene teleport, an NPC, a region, a group, a station or an NPC region.
 * PathGuideManager adds guides, removing older ones with the same guid and leaving the new one as
 * the only active guide. TryFindLocation asks the active guides in list order for a position. Each
 * guide resolves its target lazily in try_start once the scene matches and caches it with an
 * optional MapGuideRange_Dll. On each query a guide turns itself off once arrived, or else returns
 * the target position when guidance should show. The list is emptied whenever EntityManager raises
 * ClearCallback.
 */
using game.lua;
using game.mono;
using game.mono.mono;
using game.mono.manager;
using game.mono.range;
using game.mono.data.npc;
using game.physic;
using game.ui;
using game.manager;
using game.ai.entity;
using pure.lua;
using UnityEngine;
using XLua;

namespace game.ai.machine.action.htask
{
    /// <summary>
    /// Shared base: guid groups guides for replacement and activation, and sceneId restricts where
    /// the target may be resolved.
    /// </summary>
    public abstract class PathGuide
    {
        public long guid { get; }

        public int sceneId { get; }

        /// <summary>
        /// Set by PathGuideManager, and cleared by a guide itself when the follower arrives;
        /// TryFindLocation skips inactive guides.
        /// </summary>
        public bool active;

        /// <summary>
        /// A sceneId of -1 matches every scene.
        /// </summary>
        protected bool isSceneValid
        {
            get { return sceneId == -1 || sceneId == SceneManager.currentSceneId; }
        }

        protected PathGuide(long id, int sc)
        {
            this.guid = id;
            this.sceneId = sc;
        }

        public abstract bool TryGetPosition(GuideType type, out Vector3 position);

        public abstract void OnEnterScene();
    }

    [LuaNameSpace]
    [LuaCallCSharp]
    public static class PathGuideManager
    {
        private static System.Collections.Generic.List<PathGuide> queue;

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription to ClearCallback.
        /// </summary>
        static PathGuideManager()
        {
            queue = new System.Collections.Generic.List<PathGuide>();
            EntityManager.ClearCallback -= queue.Clear;
            EntityManager.ClearCallback += queue.Clear;
        }

        [LuaNameSpace]
        public static void GotoScene(long guid, int src, int dst)
        {
            add(new PathGuide_GoScene(guid, src, dst));
        }

        [LuaNameSpace]
        public static void GotoEntity(long guid, int src, int npcId)
        {
            add(new PathGuide_GoEntity(guid, src, npcId));
        }

        [LuaNameSpace]
        public static void GotoRegion(long guid, int sc, long regionId)
        {
            add(new PathGuide_GoRegion(guid, sc, regionId));
        }

        [LuaNameSpace]
        public static void GotoGroup(long guid, int sc, string groupId)
        {
            add(new PathGuide_GoGroup(guid, sc, groupId));
        }

        [LuaNameSpace]
        public static void GotoStation(long guid, int sc, int stationId)
        {
            add(new PathGuide_Station(guid, sc, stationId));
        }

        [LuaNameSpace]
        public static void GotoNpcRegion(long guid, int sc, long regionId)
        {
            add(new PathGuide_NpcRegion(guid, sc, regionId));
        }

        /// <summary>
        /// The same instance is ignored. Otherwise, guides with the same guid are removed and all
        /// others are deactivated, leaving the new guide as the only active one. With [A(guid 1),
        /// B(guid 2)], adding C(guid 1) gives [B inactive, C active]. The loop runs backwards so
        /// RemoveAt doesn't skip entries.
        /// </summary>
        private static void add(PathGuide g)
        {
            if (queue.Contains(g))
                return;
            int i = queue.Count;
            while ((--i) >= 0)
            {
                if (queue[i].guid == g.guid)
                {
                    queue.RemoveAt(i);
                }
                else
                {
                    queue[i].active = false;
                }
            }

            queue.Add(g);
            g.active = true;
        }

        /// <summary>
        /// Activates every guide with this guid and deactivates the rest; an unknown guid
        /// deactivates them all.
        /// </summary>
        [LuaNameSpace]
        public static void SetActive(long guid)
        {
            for (int i = 0; i < queue.Count; i++)
            {
                queue[i].active = queue[i].guid == guid;
            }
        }

        /// <summary>
        /// Runs backwards so removing several guides with the same guid doesn't skip any.
        /// </summary>
        [LuaNameSpace]
        public static void RemoveGuide(long guid)
        {
            int i = queue.Count;
            while ((--i) >= 0)
            {
                if (queue[i].guid == guid)
                {
                    queue.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Entry point for guides built in C#, such as PathGuide_Test; it follows the same
        /// replacement rules as add.
        /// </summary>
        public static void Add(PathGuide guide)
        {
            add(guide);
        }

        [BlackList]
        internal static void Clear()
        {
            queue.Clear();
        }

        /// <summary>
        /// The first active guide that produces a position wins. A guide may switch its own active
        /// flag off during this call when arrived, and the loop then moves on to the next one.
        /// Position is zero when nothing matches.
        /// </summary>
        [BlackList]
        public static bool TryFindLocation(GuideType type, out Vector3 position)
        {
            for (int i = 0; i < queue.Count; i++)
            {
                PathGuide g = queue[i];
                if (g.active && g.TryGetPosition(type, out position))
                {
                    return true;
                }
            }

            position = Vector3.zero;
            return false;
        }
    }

    /// <summary>
    /// 前往指定 entity
    /// </summary>
    public class PathGuide_GoEntity : PathGuide
    {
        public int npcId { get; }

        private IModelEntity _target;
        public IModelEntity target { get { return _target; } }

        /// <summary>
        /// Once true, the NPC is never looked up again, even after the scene changes.
        /// </summary>
        private bool _started = false;

        private MapGuideRange_Dll _guideRange;

        /// <summary>
        /// Needs a matching scene and a successful NPC location lookup; only the found entity is
        /// kept, and the guide range comes from its children.
        /// </summary>
        private bool try_start()
        {
            if (_started)
                return true;

            if (!isSceneValid)
                return false;
            if (!EntityManager.TryGetNpcLocation(npcId, out var l, out _target))
            {
                return false;
            }
            _guideRange = _target.GetComponentInChildren<MapGuideRange_Dll>();
            _started = true;
            return true;
        }

        /// <summary>
        /// Tries to resolve immediately; if that fails, later queries and OnEnterScene try again.
        /// </summary>
        public PathGuide_GoEntity(long id, int sc, int npc) : base(id, sc)
        {
            this.npcId = npc;

            try_start();
        }

        /// <summary>
        /// Checks run in order: a follow target and a started guide are required. With a guide
        /// range, Arrived deactivates the guide, while ShowGuide returning false only hides it.
        /// Without a range, being under 3 units away counts as arrival: at 2.5 units the guide
        /// turns off and returns false.
        /// </summary>
        public override bool TryGetPosition(GuideType type, out Vector3 position)
        {
            position = Vector3.zero;
            var npc = SceneCenter.followTarget;
            if (npc == null
                || !try_start())
                return false;
            // Read on every call, so a moving NPC is tracked.
            Vector3 v = _target.position;
            if (_guideRange && _guideRange.Arrived(npc.position, v, type))
            {
                active = false;
                return false;
            }

            if (_guideRange &&
                !_guideRange.ShowGuide(npc.position, v, type))
            {
                return false;
            }

            if (!_guideRange && (npc.position - v).magnitude < 3)
            {
                active = false;
                return false;
            }

            position = v;
            return true;
        }

        public override void OnEnterScene()
        {
            try_start();
        }
    }

    /// <summary>
    /// Guides towards an NPC group whose location is read once, when the group is first resolved.
    /// </summary>
    public class PathGuide_GoGroup : PathGuide
    {
        public string groupId { get; }
        private NpcGroup_Dll _target;

        public NpcGroup_Dll target { get { return _target; } }

        private MapGuideRange_Dll _guideRange;
        private Vector3 _position;

        /// <summary>
        /// The cached Unity object serves as the started flag. Without a guide range this guide has
        /// no distance test and stays active.
        /// </summary>
        private bool try_start()
        {
            if (_target)
                return true;
            if (!isSceneValid)
                return false;
            if (!NpcGroup_Dll.TryGet(groupId, out _target))
                return false;
            _guideRange = _target.guideRange;
            _position = _target.location;
            return true;
        }

        /// <summary>
        /// Doesn't resolve in the constructor; the first query or OnEnterScene does.
        /// </summary>
        public PathGuide_GoGroup(long id, int sc, string group) : base(id, sc)
        {
            this.groupId = group;
        }

        public override bool TryGetPosition(GuideType type, out Vector3 position)
        {
            position = Vector3.zero;
            IMovable npc = SceneCenter.followTarget;
            if (!try_start() || npc == null)
                return false;
            if (_guideRange
                && _guideRange.Arrived(npc.position, _position, type))
            {
                active = false;
                return false;
            }

            if (_guideRange
                && !_guideRange.ShowGuide(npc.position, _position, type))
            {
                return false;
            }

            position = _position;
            return true;
        }

        public override void OnEnterScene()
        {
            try_start();
        }
    }

    /// <summary>
    /// 前往指定地点.
    /// </summary>
    public class PathGuide_GoRegion : PathGuide
    {
        public long regionId { get; }

        private Region_Dll _target;

        public Region_Dll target { get { return _target; } }

        private MapGuideRange_Dll _guideRange;
        private Vector3 _position;

        /// <summary>
        /// The region centre is cached once, at the first successful start.
        /// </summary>
        private bool try_start()
        {
            if (_target)
                return true;
            if (!isSceneValid)
                return false;
            if (!Region_Dll.TryGetRegionOut(regionId, out _target))
                return false;
            _guideRange = _target.guideRange;
            _position = _target.GetCenter();
            return true;
        }

        public PathGuide_GoRegion(long id, int sc, long region) : base(id, sc)
        {
            regionId = region;
        }

        /// <summary>
        /// Same order as the entity guide, including the 3-unit arrival fallback when no guide
        /// range exists.
        /// </summary>
        public override bool TryGetPosition(GuideType type, out Vector3 position)
        {
            IMovable npc = SceneCenter.followTarget;
            position = Vector3.zero;
            if (!try_start() || npc == null)
                return false;
            if (_guideRange
                && _guideRange.Arrived(npc.position, _position, type))
            {
                active = false;
                return false;
            }

            if (_guideRange
                && !_guideRange.ShowGuide(npc.position, _position, type))
            {
                position = Vector3.zero;
                return false;
            }

            if (!_guideRange && (npc.position - _position).magnitude < 3)
            {
                active = false;
                return false;
            }

            position = _position;
            return true;
        }

        public override void OnEnterScene()
        {
            try_start();
        }
    }

    /// <summary>
    /// Guides towards the teleport that leads to scene destiny.
    /// </summary>
    public class PathGuide_GoScene : PathGuide
    {
        public int destiny { get; }

        public PathGuide_GoScene(long id, int sc, int dst) : base(id, sc)
        {
            this.destiny = dst;
        }

        private Teleport_Dll _tele;
        private MapGuideRange_Dll _guideRange;
        private Vector3 _position;

        /// <summary>
        /// The followed character must be an IModelEntity. The nearest teleport is chosen relative
        /// to where it stands at the first successful start, and that choice is cached, so later
        /// movement doesn't select a different teleport.
        /// </summary>
        private bool try_start()
        {
            if (_tele)
                return true;
            // 只有自己场景才导航.
            if (!isSceneValid)
                return false;
            IModelEntity me = SceneCenter.followTarget as IModelEntity;
            if (me == null)
                return false;
            if (!Teleport_Dll.TryFindNearestTeleport(me, destiny, out _tele))
            {
                return false;
            }


            _position = _tele.transform.position;
            _guideRange = _tele.GetComponentInChildren<MapGuideRange_Dll>();
            return true;
        }

        public override bool TryGetPosition(GuideType type, out Vector3 position)
        {
            position = Vector3.zero;
            if (!try_start())
                return false;
            IMovable npc = SceneCenter.followTarget;
            if (npc == null)
                return false;
            if (_guideRange &&
                _guideRange.Arrived(npc.position, _position, type))
            {
                active = false;
                return false;
            }

            if (_guideRange &&
                !_guideRange.ShowGuide(npc.position, _position, type))
            {
                return false;
            }

            if (!_guideRange && (npc.position - _position).magnitude < 3)
            {
                active = false;
                return false;
            }

            position = _position;
            return true;
        }

        /// <summary>
        /// Nothing to do on scene entry; resolution happens lazily in TryGetPosition.
        /// </summary>
        public override void OnEnterScene()
        {
        }
    }

    /// <summary>
    /// 前往指定npc 区域。
    /// </summary>
    public class PathGuide_NpcRegion : PathGuide
    {
        private readonly long _regionId;

        private NpcRegion_Dll _target;
        private bool _started = false;

        private MapGuideRange_Dll _guideRange;

        /// <summary>
        /// Resolves the NPC region once per guide, then caches it with its guide range.
        /// </summary>
        private bool try_start()
        {
            if (_started)
                return true;

            if (!isSceneValid)
                return false;
            if (!NpcRegion_Dll.TryGetRegionOut(_regionId, out _target))
            {
                return false;
            }

            _guideRange = _target.GetComponentInChildren<MapGuideRange_Dll>();
            _started = true;
            return true;
        }

        public PathGuide_NpcRegion(long id, int sc, long rid) : base(id, sc)
        {
            this._regionId = rid;
            try_start();
        }

        public override bool TryGetPosition(GuideType type, out Vector3 position)
        {
            position = Vector3.zero;
            var npc = SceneCenter.followTarget;
            if (npc == null
                || !try_start())
                return false;
            // Read from the region's transform on every query; without a guide range there is no
            // arrival test, so the guide stays active.
            Vector3 v = _target.transform.position;
            if (_guideRange && _guideRange.Arrived(npc.position, v, type))
            {
                active = false;
                return false;
            }

            if (_guideRange &&
                !_guideRange.ShowGuide(npc.position, v, type))
            {
                position = Vector3.zero;
                return false;
            }

            position = v;
            return true;
        }

        public override void OnEnterScene()
        {
            try_start();
        }
    }

    /// <summary>
    /// 前往指定站位
    /// </summary>
    public class PathGuide_Station : PathGuide
    {
        private readonly int _stationId;

        private IModelEntity _target;
        public IModelEntity target { get { return _target; } }

        private bool _started = false;

        private MapGuideRange_Dll _guideRange;

        /// <summary>
        /// Fails when the station is missing or has no entity.
        /// </summary>
        private static bool try_getnpc(int stationId, out IModelEntity npc)
        {
            var station = StationManager.GetStation(stationId);
            npc = station ? station.entity : null;
            return npc != null;
        }

        private bool try_start()
        {
            if (_started)
                return true;

            if (!isSceneValid)
                return false;
            if (!try_getnpc(_stationId, out _target))
            {
                return false;
            }

            _guideRange = _target.GetComponentInChildren<MapGuideRange_Dll>();
            _started = true;
            return true;
        }

        public PathGuide_Station(long id, int sc, int stationId) : base(id, sc)
        {
            this._stationId = stationId;

            try_start();
        }

        /// <summary>
        /// Same order as the NPC region guide, measured against the station entity's current
        /// position.
        /// </summary>
        public override bool TryGetPosition(GuideType type, out Vector3 position)
        {
            position = Vector3.zero;
            IMovable me = SceneCenter.followTarget;
            if (me == null || !try_start())
                return false;
            Vector3 v = _target.position;
            if (_guideRange && _guideRange.Arrived(me.position, v, type))
            {
                active = false;
                return false;
            }

            if (_guideRange &&
                !_guideRange.ShowGuide(me.position, v, type))
            {
                position = Vector3.zero;
                return false;
            }

            position = v;
            return true;
        }

        public override void OnEnterScene()
        {
            try_start();
        }
    }

    /// <summary>
    /// test
    /// </summary>
    public class PathGuide_Test : PathGuide
    {
        private Transform _transform;
        private MapGuideRange_Dll _range;

        /// <summary>
        /// A sceneId of -1 makes this guide valid in every scene; the guide range is taken from the
        /// given transform itself.
        /// </summary>
        public PathGuide_Test(Transform t, long id) : base(id, -1)
        {
            _transform = t;
            _range = t.GetComponent<MapGuideRange_Dll>();
        }

        /// <summary>
        /// Never deactivates itself. It returns the transform's position unless the follow target
        /// is not an IModelEntity or the range hides the guide.
        /// </summary>
        public override bool TryGetPosition(GuideType type, out Vector3 position)
        {
            position = _transform.position;
            IModelEntity me = SceneCenter.followTarget as IModelEntity;
            if (me == null)
            {
                position = Vector3.zero;
                return false;
            }

            var v = _transform.position;
            if (_range && !_range.ShowGuide(me.position, v, type))
            {
                position = Vector3.zero;
                return false;
            }

            return true;
        }

        public override void OnEnterScene()
        {
        }
    }
}
