/*
 * Builds Lua-scripted map icons from the first style that has a prefab and whose map sizes overlap
 * the map's size, passing the script's file name as the Lua table name.
 */
using pure.lang;
using pure.refactor.attributes;
using pure.utils.fileTools;
using UnityEngine;

namespace game.ui
{
    public abstract class MapIconGen_Dll_Lua : MapIconGenBase
    {
        public MapStyle[] styles;

        [ Asset(".lua","Lua脚本") ] public string luaFile;

        public override IMapIcon Create(MapContainer_Dll map, ai.entity.ISceneObject en)
        {
            if (styles == null || styles.Length == 0)
                return null;
                
            for (var i = 0; i < styles.Length; i++)
            {
                var st = styles[i];
                // mapType is a flag set; for example a Big|Small style matches a Small map, while
                // a Big-only style does not.
                if (!st.prefab || (st.mapType & map.sizeType) == 0)
                    continue;
                var name = UILangManager.GetWord(word);
                var tb = luaFile;
                tb = FileTools.GetFileName(tb);
                return new MapIcon_Lua(name, en, map, st, tb, rotate);
            }
        
            return null;
        }

        public override bool Visible(ai.entity.ISceneObject self,MapSize size, Vector3 to)
        {
            for (var i = 0; i < styles.Length; i++)
            {
                var st = styles[i];
                if (!st.prefab || (st.mapType & size) == 0)
                    continue;
                // Only the first matching style's range decides; with no match the icon is not
                // visible.
                return st.range.InRange(to, self.position);
            }

            return false;
        }
    }
}
