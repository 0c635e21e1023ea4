/*
 * World-boss helpers driven by the EntityManager main-thread ticker. WorldBossCreator_Template
 * keeps a static map by NPC id that is emptied when entities are cleared, and Start refuses an id
 * already in it. WorldBossRemover_Template aborts any creator for its id, then deactivates that
 * NPC's entity. It either hides the entity at once or plays its BecomeInVisible scene tree on the
 * ticker until the tree finishes.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.ai.scenetree;
using game.mono.data;
using game.mono.data.npc;
using game.mono.mono;
using pure.ticker;
using pure.utils.debug;
using XLua;
using game.manager;

namespace pure.lua
{
    [LuaNameSpace]
    [LuaCallCSharp]
    public class WorldBossCreator_Template : ITicker
    {
        private static readonly Dictionary<int, WorldBossCreator_Template> bossMap =
            new Dictionary<int, WorldBossCreator_Template>();

        private readonly int _npcId;
        private SceneActRunner_Normal _tree;
        private NpcInstance_Dll _instance;
        private WorldBossArea_Dll _area;

        static WorldBossCreator_Template()
        {
            EntityManager.ClearCallback += bossMap.Clear;
        }

        public static bool TryGet(int npcId, out WorldBossCreator_Template t)
        {
            return bossMap.TryGetValue(npcId, out t);
        }

        public int npcId {
            get { return _npcId; }
        }

        public WorldBossCreator_Template(int npcId)
        {
            _npcId = npcId;
        }

        public long Start()
        {
            // -1 signals failure: the id is already in the map, or the NPC instance or boss area
            // is missing. Otherwise the instance id is returned.
            if (bossMap.ContainsKey(_npcId)) {
                return -1;
            }
            if (!NpcInstance_Dll.TryGet(_npcId, out _instance)) {
                GlobalLogger.Error(string.Format("no template npcinstance found for boss {0}", _npcId));
                return -1;
            }
            if (!WorldBossArea_Dll.TryGetArea(_npcId, out _area)) {
                GlobalLogger.Error(string.Format("no area found for boss {0}", _npcId));
                return -1;
            }
            do_start();
            return _instance.id;
        }

        public void Abort()
        {
            // Stops ticking first, then exits the running tree if one exists.
            EntityManager.mainThread.Remove(this);
            if (_tree != null) {
                _tree.Exit();
            }
        }

        private void do_start()
        {
        }

        void ITicker.Tick(double now)
        {
            // Each tick advances the tree and drops it once Done. With no tree left, the runner
            // unregisters and removes its map entry, so Start can succeed again for the same id.
            if (_tree != null) {
                _tree.Tick(now);
                if (_tree.Done) {
                    _tree = null;
                }
            }
            if (_tree == null) {
                EntityManager.mainThread.Remove(this);
                bossMap.Remove(_npcId);
            }
        }
    }

    public class WorldBossRemover_Template : ITicker
    {
        private readonly int _npcId;
        private SceneActRunner_Normal _tree;

        public WorldBossRemover_Template(int npcId)
        {
            _npcId = npcId;
        }

        /// <summary>
        /// Any creator running for this NPC is aborted before the entity is deactivated.
        /// </summary>
        public void Execute()
        {
            WorldBossCreator_Template t;
            if (WorldBossCreator_Template.TryGet(_npcId, out t)) {
                t.Abort();
            }
            NpcInstance_Dll i;
            if (NpcInstance_Dll.TryGet(_npcId, out i)) {
                var e = i.entity;
                if (e == null) return;
                // Entities whose data is not an Aux_Npc are left untouched.
                var d = e.data as Aux_Npc;
                if (d == null) return;
                // Read before mode is overwritten below; afterwards it would always be true. An
                // entity already inactive or dead is hidden without animation.
                var hideAtOnce = e.mode == ActionMode.InActivate ||
                                  e.mode == ActionMode.Dead;
                e.mode = ActionMode.InActivate;
                SourceScene s;
                // Only a still-active entity with a Normal-phase BecomeInVisible action plays the
                // tree; otherwise visible is set to false straight away.
                if (!hideAtOnce && e.actionCollection.TryGet(ActionType.BecomeInVisible, ActionPhase.Normal, out s)) {
                    var tree = s.root;
                    if (tree != null) {
                        _tree = new SceneActRunner_Normal(tree);
                        _tree.SetEntity(e);
                        _tree.Enter();
                        // Registered so the ticker advances the tree each frame; Tick unregisters
                        // it when the tree is done.
                        EntityManager.mainThread.Add(this);
                    }
                }
                else {
                    e.visible = false;
                }
            }
        }

        void ITicker.Tick(double now)
        {
            if (_tree != null) {
                _tree.Tick(now);
                if (_tree.Done) {
                    _tree = null;
                }
            }
            if (_tree == null) {
                EntityManager.mainThread.Remove(this);
            }
        }
    }
}
