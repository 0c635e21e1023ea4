/*
 * Maps hashed names to RenderPart objects. The first lookup of a name or id creates the part, so
 * every read returns a non-null part that stays stored in the map. String keys go through
 * StringToInt, so a name and its hashed int reach the same entry.
 */
using pure.database.structure;
using pure.lua;
using pure.utils.mathTools;
using UnityEngine;
using XLua;
using GUID = pure.utils.mathTools.GUID;

namespace game.ai.entity.avatar
{
    public class RenderCollection
    {
        public Vector3 renderPos;
        public static int StringToInt(string val)
        {
            return GUID.GetHashCode(val);
        }

        /// <summary>
        /// Only touches the entry so that an empty part exists for the name; the returned part is
        /// thrown away.
        /// </summary>
        public void Add(string name)
        {
            var key = StringToInt(name);
            get(key);
        }

        public RenderPart this[string key]
        {
            get { return get(StringToInt(key)); }
            set { this.set(StringToInt(key), value); }
        }

        public RenderPart this[int key]
        {
            get { return get(key); }
            set { this.set(key, value); }
        }

        private void set(int id, RenderPart val)
        {
            _map[id] = val;
        }

        private RenderPart get(int id)
        {
            RenderPart part;
            if (!_map.TryGet(id, out part))
            {
                part = new RenderPart();
                _map[id] = part;
            }
            return part;
        }

        private readonly HashMap<int, RenderPart> _map = new HashMap<int, RenderPart>();
    }
}
