/*
 * Moves a fixed set of game value types and Unity structs between three forms: a Lua table on an
 * xLua stack, a raw memory buffer addressed by pointer plus byte offset, and the C# struct itself.
 * Each type gets three CopyByValue extension overloads. One fills the struct from a table by
 * looking its fields up by name. One writes the fields into a buffer at fixed byte offsets, and
 * one reads them back from the same offsets. Struct-typed fields are handled by calling the
 * matching overload here, so a Ray reaches the native three-float writer through the Vector3
 * overload. Only the buffer Pack and UnPack of one type must agree on layout; the table reader
 * ignores byte layout entirely.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using pure.utils.mathTools;
using game.ai.client;
using game.ai.entity;
using game.ai.entity.avatar;
using game.ai.machine.vo;
using game.ai.personality;
using game.mono.avatar;
using game.ui;
using System;
using UnityEngine;
using XLua;
using XLua.LuaDLL;
namespace XLua
{
    /// <summary>
    /// Holds only static extension methods and no state; every member works on the caller's Lua
    /// stack, buffer or out parameter. Each method follows one of three templates. Changing a
    /// type's layout touches its own Pack and buffer UnPack, plus any type here that embeds it: Ray
    /// and Bounds place their second Vector3 exactly 12 bytes on, and Ray2D places its second
    /// Vector2 8 bytes on.
    /// </summary>
    public static class PackUnpack
    {
        /// <summary>
        /// Reads the Lua table at stack index idx into a ScrollVO by looking up the keys "min" and
        /// "size". The cbv receiver is never used; it only selects this overload. A key that is
        /// absent, or that LoadField rejects, leaves that member at its default instead of failing,
        /// so a table holding only min yields size at its default. Nothing is returned, so a caller
        /// cannot tell a missing key from a stored default value.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ui.ScrollVO val)
        {
            // Assigning default first satisfies the out contract and gives every skipped member a
            // defined zero value.
            val=default(game.ui.ScrollVO);
            // Stack height before any lookup: a value that LoadField pushes lands at oldTop + 1,
            // which is the slot Get reads from.
            var oldTop = LuaAPI.lua_gettop(L);
            // The pop sits outside the if, so it runs after every lookup. The read slot oldTop + 1
            // stays correct for the next key only if each LoadField-and-pop pair returns the stack
            // to oldTop.
            if(Utils.LoadField(L, idx, "min"))
            {translator.Get(L, oldTop + 1, out val.min);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "size"))
            {translator.Get(L, oldTop + 1, out val.size);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Writes a ScrollVO into unmanaged memory at buff + offset as two consecutive slots, min
        /// then size, each through the Pack overload for that member's type. The first write that
        /// reports false makes the method return false at once; the min bytes already written stay
        /// in the buffer. True means both slots were written.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ui.ScrollVO field)
        {
            if(!cbv.Pack(buff, offset, field.min)) return false;
            // min gets the 4 bytes starting at offset, so size starts at offset + 4; with offset
            // 100, size is written at 104. The UnPack below must use the same constant.
            if(!cbv.Pack(buff, offset + 4, field.size)) return false;
            return true;
        }
        
        /// <summary>
        /// Reverse of the Pack above: reads min from offset and size from offset + 4. On false,
        /// members read so far keep their values and the rest stay default, so a false result
        /// leaves a partly filled struct.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ui.ScrollVO field)
        {
            // Required before the first early return: out must be fully assigned on every path,
            // and the member-wise out calls below assign only one member each.
            field=default(game.ui.ScrollVO);
            if(!cbv.UnPack(buff, offset, out field.min)) return false;
            if(!cbv.UnPack(buff, offset + 4, out field.size)) return false;
            return true;
        }
        
        /// <summary>
        /// AvatarCondition table reader, same template as ScrollVO, with the keys "name" and
        /// "value". Keys are matched exactly as written, so a Lua table must use these spellings
        /// for its values to arrive.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.mono.avatar.AvatarCondition val)
        {
            val=default(game.mono.avatar.AvatarCondition);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "name"))
            {translator.Get(L, oldTop + 1, out val.name);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "value"))
            {translator.Get(L, oldTop + 1, out val.value);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Packs name at offset and value at offset + 4. The 4-byte step is all the room name has:
        /// if the Pack for name's type wrote more than 4 bytes, the value write would overlap it.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.mono.avatar.AvatarCondition field)
        {
            if(!cbv.Pack(buff, offset, field.name)) return false;
            if(!cbv.Pack(buff, offset + 4, field.value)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads name then value from the two offsets the Pack above writes. A false on name
        /// returns before value is touched, leaving value at its default.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.mono.avatar.AvatarCondition field)
        {
            field=default(game.mono.avatar.AvatarCondition);
            if(!cbv.UnPack(buff, offset, out field.name)) return false;
            if(!cbv.UnPack(buff, offset + 4, out field.value)) return false;
            return true;
        }
        
        /// <summary>
        /// NpcPropertyUnit reader for the keys "field" and "value". The struct member called field
        /// shares its name with the out parameter of the buffer methods below, which is why those
        /// lines read field.field.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.personality.NpcPropertyUnit val)
        {
            val=default(game.ai.personality.NpcPropertyUnit);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "field"))
            {translator.Get(L, oldTop + 1, out val.field);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "value"))
            {translator.Get(L, oldTop + 1, out val.value);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Two 4-byte-spaced slots: field.field at offset and field.value at offset + 4.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.personality.NpcPropertyUnit field)
        {
            if(!cbv.Pack(buff, offset, field.field)) return false;
            if(!cbv.Pack(buff, offset + 4, field.value)) return false;
            return true;
        }
        
        /// <summary>
        /// Mirror of the Pack above; changing either offset there requires the same change here.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.personality.NpcPropertyUnit field)
        {
            field=default(game.ai.personality.NpcPropertyUnit);
            if(!cbv.UnPack(buff, offset, out field.field)) return false;
            if(!cbv.UnPack(buff, offset + 4, out field.value)) return false;
            return true;
        }
        
        /// <summary>
        /// AnimVO reader with four keys: type, name, value and duration. Each lookup is
        /// independent, so a table holding only duration still produces an AnimVO, with the other
        /// three members at default.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.machine.vo.AnimVO val)
        {
            val=default(game.ai.machine.vo.AnimVO);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "type"))
            {translator.Get(L, oldTop + 1, out val.type);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "name"))
            {translator.Get(L, oldTop + 1, out val.name);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "value"))
            {translator.Get(L, oldTop + 1, out val.value);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "duration"))
            {translator.Get(L, oldTop + 1, out val.duration);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Four 4-byte-spaced slots in declaration order: type at 0, name at 4, value at 8 and
        /// duration at 12. With offset 32, duration is written at 44.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.machine.vo.AnimVO field)
        {
            if(!cbv.Pack(buff, offset, field.type)) return false;
            if(!cbv.Pack(buff, offset + 4, field.name)) return false;
            if(!cbv.Pack(buff, offset + 8, field.value)) return false;
            if(!cbv.Pack(buff, offset + 12, field.duration)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the four slots in the same order. Because the reads are sequential, a failure at
        /// name leaves type set and value and duration at default.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.machine.vo.AnimVO field)
        {
            field=default(game.ai.machine.vo.AnimVO);
            if(!cbv.UnPack(buff, offset, out field.type)) return false;
            if(!cbv.UnPack(buff, offset + 4, out field.name)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.value)) return false;
            if(!cbv.UnPack(buff, offset + 12, out field.duration)) return false;
            return true;
        }
        
        /// <summary>
        /// SkillCeoffModifier reader for the keys "mode" and "value"; neither key is required.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.machine.vo.SkillCeoffModifier val)
        {
            val=default(game.ai.machine.vo.SkillCeoffModifier);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "mode"))
            {translator.Get(L, oldTop + 1, out val.mode);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "value"))
            {translator.Get(L, oldTop + 1, out val.value);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// mode at offset and value at offset + 4. With offset 0, the pair is written starting at
        /// bytes 0 and 4.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.machine.vo.SkillCeoffModifier field)
        {
            if(!cbv.Pack(buff, offset, field.mode)) return false;
            if(!cbv.Pack(buff, offset + 4, field.value)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads mode and value back from the two offsets the Pack above uses.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.machine.vo.SkillCeoffModifier field)
        {
            field=default(game.ai.machine.vo.SkillCeoffModifier);
            if(!cbv.UnPack(buff, offset, out field.mode)) return false;
            if(!cbv.UnPack(buff, offset + 4, out field.value)) return false;
            return true;
        }
        
        /// <summary>
        /// SkillRetrieverInfo reader for entityId, targetId, enterAttackTime and distance, each
        /// looked up by name.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.machine.vo.SkillRetrieverInfo val)
        {
            val=default(game.ai.machine.vo.SkillRetrieverInfo);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "entityId"))
            {translator.Get(L, oldTop + 1, out val.entityId);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "targetId"))
            {translator.Get(L, oldTop + 1, out val.targetId);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "enterAttackTime"))
            {translator.Get(L, oldTop + 1, out val.enterAttackTime);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "distance"))
            {translator.Get(L, oldTop + 1, out val.distance);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Unlike the 4-byte-spaced types above, these slots are 8 bytes apart: entityId at 0,
        /// targetId at 8, enterAttackTime at 16 and distance at 24. A member whose Pack writes 4
        /// bytes just leaves a gap. One that writes more than 8 bytes would be overwritten by the
        /// next.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.machine.vo.SkillRetrieverInfo field)
        {
            if(!cbv.Pack(buff, offset, field.entityId)) return false;
            if(!cbv.Pack(buff, offset + 8, field.targetId)) return false;
            if(!cbv.Pack(buff, offset + 16, field.enterAttackTime)) return false;
            if(!cbv.Pack(buff, offset + 24, field.distance)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the same four 8-byte-spaced slots. The offsets are repeated rather than shared, so
        /// the two methods have to be edited together.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.machine.vo.SkillRetrieverInfo field)
        {
            field=default(game.ai.machine.vo.SkillRetrieverInfo);
            if(!cbv.UnPack(buff, offset, out field.entityId)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.targetId)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.enterAttackTime)) return false;
            if(!cbv.UnPack(buff, offset + 24, out field.distance)) return false;
            return true;
        }
        
        /// <summary>
        /// FxBuffVO reader with five keys: hostId, targetId, buffId, duration and maxOverlay.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.machine.vo.FxBuffVO val)
        {
            val=default(game.ai.machine.vo.FxBuffVO);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "hostId"))
            {translator.Get(L, oldTop + 1, out val.hostId);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "targetId"))
            {translator.Get(L, oldTop + 1, out val.targetId);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "buffId"))
            {translator.Get(L, oldTop + 1, out val.buffId);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "duration"))
            {translator.Get(L, oldTop + 1, out val.duration);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "maxOverlay"))
            {translator.Get(L, oldTop + 1, out val.maxOverlay);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Mixed slot widths, read off the gaps between offsets: hostId and targetId get 8 bytes
        /// each, buffId and duration 4 each, and maxOverlay starts at 24. Inserting a member means
        /// shifting every later offset here and in the UnPack below.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.machine.vo.FxBuffVO field)
        {
            if(!cbv.Pack(buff, offset, field.hostId)) return false;
            if(!cbv.Pack(buff, offset + 8, field.targetId)) return false;
            if(!cbv.Pack(buff, offset + 16, field.buffId)) return false;
            if(!cbv.Pack(buff, offset + 20, field.duration)) return false;
            if(!cbv.Pack(buff, offset + 24, field.maxOverlay)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads hostId at 0, targetId at 8, buffId at 16, duration at 20 and maxOverlay at 24,
        /// matching the Pack exactly.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.machine.vo.FxBuffVO field)
        {
            field=default(game.ai.machine.vo.FxBuffVO);
            if(!cbv.UnPack(buff, offset, out field.hostId)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.targetId)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.buffId)) return false;
            if(!cbv.UnPack(buff, offset + 20, out field.duration)) return false;
            if(!cbv.UnPack(buff, offset + 24, out field.maxOverlay)) return false;
            return true;
        }
        
        /// <summary>
        /// ComboVO reader for type, id, duration and overlap.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.machine.vo.ComboVO val)
        {
            val=default(game.ai.machine.vo.ComboVO);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "type"))
            {translator.Get(L, oldTop + 1, out val.type);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "duration"))
            {translator.Get(L, oldTop + 1, out val.duration);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "overlap"))
            {translator.Get(L, oldTop + 1, out val.overlap);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Four evenly spaced 4-byte slots at offsets 0, 4, 8 and 12, in the same order as the
        /// table reader.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.machine.vo.ComboVO field)
        {
            if(!cbv.Pack(buff, offset, field.type)) return false;
            if(!cbv.Pack(buff, offset + 4, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.duration)) return false;
            if(!cbv.Pack(buff, offset + 12, field.overlap)) return false;
            return true;
        }
        
        /// <summary>
        /// Same four offsets as the Pack above; a failure partway leaves the later members at
        /// default.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.machine.vo.ComboVO field)
        {
            field=default(game.ai.machine.vo.ComboVO);
            if(!cbv.UnPack(buff, offset, out field.type)) return false;
            if(!cbv.UnPack(buff, offset + 4, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.duration)) return false;
            if(!cbv.UnPack(buff, offset + 12, out field.overlap)) return false;
            return true;
        }
        
        /// <summary>
        /// FightResult reader for the keys "code" and "stunSpeed".
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.machine.vo.FightResult val)
        {
            val=default(game.ai.machine.vo.FightResult);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "code"))
            {translator.Get(L, oldTop + 1, out val.code);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "stunSpeed"))
            {translator.Get(L, oldTop + 1, out val.stunSpeed);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// code at offset and stunSpeed at offset + 4.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.machine.vo.FightResult field)
        {
            if(!cbv.Pack(buff, offset, field.code)) return false;
            if(!cbv.Pack(buff, offset + 4, field.stunSpeed)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the pair back; a false on code returns with stunSpeed still at its default.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.machine.vo.FightResult field)
        {
            field=default(game.ai.machine.vo.FightResult);
            if(!cbv.UnPack(buff, offset, out field.code)) return false;
            if(!cbv.UnPack(buff, offset + 4, out field.stunSpeed)) return false;
            return true;
        }
        
        /// <summary>
        /// OperationVO reader, five keys: code, slot, frame, action and world.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.entity.OperationVO val)
        {
            val=default(game.ai.entity.OperationVO);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "code"))
            {translator.Get(L, oldTop + 1, out val.code);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "slot"))
            {translator.Get(L, oldTop + 1, out val.slot);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "frame"))
            {translator.Get(L, oldTop + 1, out val.frame);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "action"))
            {translator.Get(L, oldTop + 1, out val.action);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "world"))
            {translator.Get(L, oldTop + 1, out val.world);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// From the gaps, code gets 4 bytes, slot 4, frame 8 and action 4, and world starts at 20.
        /// frame is the only wide slot: with offset 0 it covers bytes 8 to 15, and action begins at
        /// 16.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.entity.OperationVO field)
        {
            if(!cbv.Pack(buff, offset, field.code)) return false;
            if(!cbv.Pack(buff, offset + 4, field.slot)) return false;
            if(!cbv.Pack(buff, offset + 8, field.frame)) return false;
            if(!cbv.Pack(buff, offset + 16, field.action)) return false;
            if(!cbv.Pack(buff, offset + 20, field.world)) return false;
            return true;
        }
        
        /// <summary>
        /// Mirror of the Pack above, using the same five offsets.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.entity.OperationVO field)
        {
            field=default(game.ai.entity.OperationVO);
            if(!cbv.UnPack(buff, offset, out field.code)) return false;
            if(!cbv.UnPack(buff, offset + 4, out field.slot)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.frame)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.action)) return false;
            if(!cbv.UnPack(buff, offset + 20, out field.world)) return false;
            return true;
        }
        
        /// <summary>
        /// Vector3 table reader for x, y and z, each optional, so a table with only x = 1 yields
        /// (1, 0, 0). Vector3 components are plain fields, so they can be passed as out directly;
        /// Ray's properties further down cannot.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out UnityEngine.Vector3 val)
        {
            val=default(UnityEngine.Vector3);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "x"))
            {translator.Get(L, oldTop + 1, out val.x);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "y"))
            {translator.Get(L, oldTop + 1, out val.y);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "z"))
            {translator.Get(L, oldTop + 1, out val.z);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Writes all three components with one native call instead of three separate Packs. The
        /// three-float layout written here is the 12-byte unit that Ray and Bounds rely on when
        /// they place their second Vector3 at offset + 12.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, UnityEngine.Vector3 field)
        {
            if(!LuaAPI.xlua_pack_float3(buff, offset, field.x, field.y, field.z)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads three floats through the native call into locals and copies them in only after it
        /// succeeds. On false the result therefore stays (0, 0, 0) rather than partly filled,
        /// unlike the member-by-member types above.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out UnityEngine.Vector3 field)
        {
            field=default(UnityEngine.Vector3);
            float x = default(float);
            float y = default(float);
            float z = default(float);
            if(!LuaAPI.xlua_unpack_float3(buff, offset, out x, out y, out z)) return false;
            field.x = x;
            field.y = y;
            field.z = z;
            return true;
        }
        
        /// <summary>
        /// RenderSlot reader for index, display, bone, color and prefab.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.entity.avatar.RenderSlot val)
        {
            val=default(game.ai.entity.avatar.RenderSlot);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "index"))
            {translator.Get(L, oldTop + 1, out val.index);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "display"))
            {translator.Get(L, oldTop + 1, out val.display);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "bone"))
            {translator.Get(L, oldTop + 1, out val.bone);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "color"))
            {translator.Get(L, oldTop + 1, out val.color);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "prefab"))
            {translator.Get(L, oldTop + 1, out val.prefab);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Five 4-byte-spaced slots: index at 0, display at 4, bone at 8, color at 12 and prefab at
        /// 16. color has only 4 bytes before prefab begins.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.entity.avatar.RenderSlot field)
        {
            if(!cbv.Pack(buff, offset, field.index)) return false;
            if(!cbv.Pack(buff, offset + 4, field.display)) return false;
            if(!cbv.Pack(buff, offset + 8, field.bone)) return false;
            if(!cbv.Pack(buff, offset + 12, field.color)) return false;
            if(!cbv.Pack(buff, offset + 16, field.prefab)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the five slots back in the same order and at the same offsets.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.entity.avatar.RenderSlot field)
        {
            field=default(game.ai.entity.avatar.RenderSlot);
            if(!cbv.UnPack(buff, offset, out field.index)) return false;
            if(!cbv.UnPack(buff, offset + 4, out field.display)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.bone)) return false;
            if(!cbv.UnPack(buff, offset + 12, out field.color)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.prefab)) return false;
            return true;
        }
        
        /// <summary>
        /// HashCode reader for m0 through m3, each an independent, optional lookup.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out pure.utils.mathTools.HashCode val)
        {
            val=default(pure.utils.mathTools.HashCode);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "m0"))
            {translator.Get(L, oldTop + 1, out val.m0);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "m1"))
            {translator.Get(L, oldTop + 1, out val.m1);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "m2"))
            {translator.Get(L, oldTop + 1, out val.m2);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "m3"))
            {translator.Get(L, oldTop + 1, out val.m3);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// m0 to m3 at 4-byte steps, spanning offsets 0 to 12 from the start.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, pure.utils.mathTools.HashCode field)
        {
            if(!cbv.Pack(buff, offset, field.m0)) return false;
            if(!cbv.Pack(buff, offset + 4, field.m1)) return false;
            if(!cbv.Pack(buff, offset + 8, field.m2)) return false;
            if(!cbv.Pack(buff, offset + 12, field.m3)) return false;
            return true;
        }
        
        /// <summary>
        /// Same four offsets as the Pack; a false partway leaves the later members at default.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out pure.utils.mathTools.HashCode field)
        {
            field=default(pure.utils.mathTools.HashCode);
            if(!cbv.UnPack(buff, offset, out field.m0)) return false;
            if(!cbv.UnPack(buff, offset + 4, out field.m1)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.m2)) return false;
            if(!cbv.UnPack(buff, offset + 12, out field.m3)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_AIMode reader for id, frame, time and mode.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_AIMode val)
        {
            val=default(game.ai.client.Action_AIMode);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "frame"))
            {translator.Get(L, oldTop + 1, out val.frame);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "time"))
            {translator.Get(L, oldTop + 1, out val.time);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "mode"))
            {translator.Get(L, oldTop + 1, out val.mode);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id, frame and time each get 8 bytes, at 0, 8 and 16, and mode starts at 24. Every
        /// Action_ type in this class begins the same way, with id at offset and its second member
        /// at offset + 8.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_AIMode field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.frame)) return false;
            if(!cbv.Pack(buff, offset + 16, field.time)) return false;
            if(!cbv.Pack(buff, offset + 24, field.mode)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the four slots back with the offsets of the Pack above.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_AIMode field)
        {
            field=default(game.ai.client.Action_AIMode);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.frame)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.time)) return false;
            if(!cbv.UnPack(buff, offset + 24, out field.mode)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_Animation reader with six keys: id, time, type, name, frame and value.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_Animation val)
        {
            val=default(game.ai.client.Action_Animation);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "time"))
            {translator.Get(L, oldTop + 1, out val.time);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "type"))
            {translator.Get(L, oldTop + 1, out val.type);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "name"))
            {translator.Get(L, oldTop + 1, out val.name);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "frame"))
            {translator.Get(L, oldTop + 1, out val.frame);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "value"))
            {translator.Get(L, oldTop + 1, out val.value);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id 8 bytes, time 8, type 4, name 4, frame 8, and value from 32. Packing at offset 64
        /// puts frame at 88 and value at 96.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_Animation field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.time)) return false;
            if(!cbv.Pack(buff, offset + 16, field.type)) return false;
            if(!cbv.Pack(buff, offset + 20, field.name)) return false;
            if(!cbv.Pack(buff, offset + 24, field.frame)) return false;
            if(!cbv.Pack(buff, offset + 32, field.value)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the six slots back in the same order; a failure leaves the later members at
        /// default.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_Animation field)
        {
            field=default(game.ai.client.Action_Animation);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.time)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.type)) return false;
            if(!cbv.UnPack(buff, offset + 20, out field.name)) return false;
            if(!cbv.UnPack(buff, offset + 24, out field.frame)) return false;
            if(!cbv.UnPack(buff, offset + 32, out field.value)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_AutoMode reader for id and mode.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_AutoMode val)
        {
            val=default(game.ai.client.Action_AutoMode);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "mode"))
            {translator.Get(L, oldTop + 1, out val.mode);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id takes the first 8 bytes, and mode starts at offset + 8.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_AutoMode field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.mode)) return false;
            return true;
        }
        
        /// <summary>
        /// Mirror of the Pack above.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_AutoMode field)
        {
            field=default(game.ai.client.Action_AutoMode);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.mode)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_BuffControl reader for id and mode. Its layout matches Action_AutoMode, but it is
        /// written out separately, so the two can change independently.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_BuffControl val)
        {
            val=default(game.ai.client.Action_BuffControl);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "mode"))
            {translator.Get(L, oldTop + 1, out val.mode);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id at offset and mode at offset + 8.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_BuffControl field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.mode)) return false;
            return true;
        }
        
        /// <summary>
        /// Mirror of the Pack above.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_BuffControl field)
        {
            field=default(game.ai.client.Action_BuffControl);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.mode)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_BuffShow reader for id, frame, duetime, buffId, bone and prefab.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_BuffShow val)
        {
            val=default(game.ai.client.Action_BuffShow);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "frame"))
            {translator.Get(L, oldTop + 1, out val.frame);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "duetime"))
            {translator.Get(L, oldTop + 1, out val.duetime);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "buffId"))
            {translator.Get(L, oldTop + 1, out val.buffId);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "bone"))
            {translator.Get(L, oldTop + 1, out val.bone);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "prefab"))
            {translator.Get(L, oldTop + 1, out val.prefab);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id, frame, duetime and buffId each get 8 bytes, at 0, 8, 16 and 24. bone gets 4 bytes at
        /// 32, and prefab starts at 36.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_BuffShow field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.frame)) return false;
            if(!cbv.Pack(buff, offset + 16, field.duetime)) return false;
            if(!cbv.Pack(buff, offset + 24, field.buffId)) return false;
            if(!cbv.Pack(buff, offset + 32, field.bone)) return false;
            if(!cbv.Pack(buff, offset + 36, field.prefab)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the six slots back with the same offsets.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_BuffShow field)
        {
            field=default(game.ai.client.Action_BuffShow);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.frame)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.duetime)) return false;
            if(!cbv.UnPack(buff, offset + 24, out field.buffId)) return false;
            if(!cbv.UnPack(buff, offset + 32, out field.bone)) return false;
            if(!cbv.UnPack(buff, offset + 36, out field.prefab)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_BulletAdd reader with seven keys. position, rotate and velocity are converted by
        /// whichever translator.Get overload matches their declared types.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_BulletAdd val)
        {
            val=default(game.ai.client.Action_BulletAdd);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "index"))
            {translator.Get(L, oldTop + 1, out val.index);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "position"))
            {translator.Get(L, oldTop + 1, out val.position);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "rotate"))
            {translator.Get(L, oldTop + 1, out val.rotate);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "velocity"))
            {translator.Get(L, oldTop + 1, out val.velocity);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "prefab"))
            {translator.Get(L, oldTop + 1, out val.prefab);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "bindscreen"))
            {translator.Get(L, oldTop + 1, out val.bindscreen);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// The widest layout here: id 8 bytes, index 4, then position, rotate and velocity 12 each
        /// at 12, 24 and 36. prefab takes 16 bytes, from 48 to 63, and bindscreen starts at 64.
        /// Twelve bytes is what the Vector3 Pack above writes, so those three slots fit if their
        /// Pack is that one.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_BulletAdd field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.index)) return false;
            if(!cbv.Pack(buff, offset + 12, field.position)) return false;
            if(!cbv.Pack(buff, offset + 24, field.rotate)) return false;
            if(!cbv.Pack(buff, offset + 36, field.velocity)) return false;
            if(!cbv.Pack(buff, offset + 48, field.prefab)) return false;
            if(!cbv.Pack(buff, offset + 64, field.bindscreen)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the seven slots with the same offsets as the Pack above.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_BulletAdd field)
        {
            field=default(game.ai.client.Action_BulletAdd);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.index)) return false;
            if(!cbv.UnPack(buff, offset + 12, out field.position)) return false;
            if(!cbv.UnPack(buff, offset + 24, out field.rotate)) return false;
            if(!cbv.UnPack(buff, offset + 36, out field.velocity)) return false;
            if(!cbv.UnPack(buff, offset + 48, out field.prefab)) return false;
            if(!cbv.UnPack(buff, offset + 64, out field.bindscreen)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_BulletTransform reader for id, index, position, rotate and bindscreen.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_BulletTransform val)
        {
            val=default(game.ai.client.Action_BulletTransform);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "index"))
            {translator.Get(L, oldTop + 1, out val.index);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "position"))
            {translator.Get(L, oldTop + 1, out val.position);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "rotate"))
            {translator.Get(L, oldTop + 1, out val.rotate);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "bindscreen"))
            {translator.Get(L, oldTop + 1, out val.bindscreen);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// The first four offsets match Action_BulletAdd (0, 8, 12, 24). Without velocity and
        /// prefab, bindscreen moves up to 36.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_BulletTransform field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.index)) return false;
            if(!cbv.Pack(buff, offset + 12, field.position)) return false;
            if(!cbv.Pack(buff, offset + 24, field.rotate)) return false;
            if(!cbv.Pack(buff, offset + 36, field.bindscreen)) return false;
            return true;
        }
        
        /// <summary>
        /// Mirror of the Pack above.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_BulletTransform field)
        {
            field=default(game.ai.client.Action_BulletTransform);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.index)) return false;
            if(!cbv.UnPack(buff, offset + 12, out field.position)) return false;
            if(!cbv.UnPack(buff, offset + 24, out field.rotate)) return false;
            if(!cbv.UnPack(buff, offset + 36, out field.bindscreen)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_BulletBind reader for id, bone, target, orient, offset and rotate. The key
        /// "offset" names a struct member, which the buffer methods reach as field.offset; it is
        /// separate from their int offset parameter.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_BulletBind val)
        {
            val=default(game.ai.client.Action_BulletBind);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "bone"))
            {translator.Get(L, oldTop + 1, out val.bone);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "target"))
            {translator.Get(L, oldTop + 1, out val.target);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "orient"))
            {translator.Get(L, oldTop + 1, out val.orient);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "offset"))
            {translator.Get(L, oldTop + 1, out val.offset);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "rotate"))
            {translator.Get(L, oldTop + 1, out val.rotate);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id 8 bytes, bone 4, target 8 (12 to 19), orient 4, offset 12 (24 to 35), and rotate from
        /// 36. Here offset + 24 is the buffer position, while field.offset is the value written
        /// there.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_BulletBind field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.bone)) return false;
            if(!cbv.Pack(buff, offset + 12, field.target)) return false;
            if(!cbv.Pack(buff, offset + 20, field.orient)) return false;
            if(!cbv.Pack(buff, offset + 24, field.offset)) return false;
            if(!cbv.Pack(buff, offset + 36, field.rotate)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the six slots back; field.offset is filled from buffer position offset + 24.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_BulletBind field)
        {
            field=default(game.ai.client.Action_BulletBind);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.bone)) return false;
            if(!cbv.UnPack(buff, offset + 12, out field.target)) return false;
            if(!cbv.UnPack(buff, offset + 20, out field.orient)) return false;
            if(!cbv.UnPack(buff, offset + 24, out field.offset)) return false;
            if(!cbv.UnPack(buff, offset + 36, out field.rotate)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_IOLock reader for id, status and frame.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_IOLock val)
        {
            val=default(game.ai.client.Action_IOLock);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "status"))
            {translator.Get(L, oldTop + 1, out val.status);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "frame"))
            {translator.Get(L, oldTop + 1, out val.frame);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id at 0, status at 8 with 4 bytes, and frame at 12.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_IOLock field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.status)) return false;
            if(!cbv.Pack(buff, offset + 12, field.frame)) return false;
            return true;
        }
        
        /// <summary>
        /// Mirror of the Pack above.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_IOLock field)
        {
            field=default(game.ai.client.Action_IOLock);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.status)) return false;
            if(!cbv.UnPack(buff, offset + 12, out field.frame)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_RemoveEntity reader for id, frame and position.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_RemoveEntity val)
        {
            val=default(game.ai.client.Action_RemoveEntity);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "frame"))
            {translator.Get(L, oldTop + 1, out val.frame);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "position"))
            {translator.Get(L, oldTop + 1, out val.position);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id at 0, frame at 8 with 8 bytes, and position at 16.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_RemoveEntity field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.frame)) return false;
            if(!cbv.Pack(buff, offset + 16, field.position)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the three slots back; a false on frame leaves position at its default.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_RemoveEntity field)
        {
            field=default(game.ai.client.Action_RemoveEntity);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.frame)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.position)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_ShaderSlot reader with seven keys: id, time, body, type, property, frame and
        /// value.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_ShaderSlot val)
        {
            val=default(game.ai.client.Action_ShaderSlot);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "time"))
            {translator.Get(L, oldTop + 1, out val.time);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "body"))
            {translator.Get(L, oldTop + 1, out val.body);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "type"))
            {translator.Get(L, oldTop + 1, out val.type);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "property"))
            {translator.Get(L, oldTop + 1, out val.property);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "frame"))
            {translator.Get(L, oldTop + 1, out val.frame);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "value"))
            {translator.Get(L, oldTop + 1, out val.value);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id 8 bytes, time 8, body 4, type 4, property 4, frame 8 (28 to 35), and value from 36.
        /// frame starts at 28 rather than 32 because no padding is added after the three 4-byte
        /// slots.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_ShaderSlot field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.time)) return false;
            if(!cbv.Pack(buff, offset + 16, field.body)) return false;
            if(!cbv.Pack(buff, offset + 20, field.type)) return false;
            if(!cbv.Pack(buff, offset + 24, field.property)) return false;
            if(!cbv.Pack(buff, offset + 28, field.frame)) return false;
            if(!cbv.Pack(buff, offset + 36, field.value)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the seven slots back with the same offsets.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_ShaderSlot field)
        {
            field=default(game.ai.client.Action_ShaderSlot);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.time)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.body)) return false;
            if(!cbv.UnPack(buff, offset + 20, out field.type)) return false;
            if(!cbv.UnPack(buff, offset + 24, out field.property)) return false;
            if(!cbv.UnPack(buff, offset + 28, out field.frame)) return false;
            if(!cbv.UnPack(buff, offset + 36, out field.value)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_SkillLocate reader for id, skillId, slot, prefab and range.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_SkillLocate val)
        {
            val=default(game.ai.client.Action_SkillLocate);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "skillId"))
            {translator.Get(L, oldTop + 1, out val.skillId);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "slot"))
            {translator.Get(L, oldTop + 1, out val.slot);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "prefab"))
            {translator.Get(L, oldTop + 1, out val.prefab);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "range"))
            {translator.Get(L, oldTop + 1, out val.range);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id 8 bytes, skillId 8, slot 4, prefab 16 (20 to 35), and range from 36.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_SkillLocate field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.skillId)) return false;
            if(!cbv.Pack(buff, offset + 16, field.slot)) return false;
            if(!cbv.Pack(buff, offset + 20, field.prefab)) return false;
            if(!cbv.Pack(buff, offset + 36, field.range)) return false;
            return true;
        }
        
        /// <summary>
        /// Mirror of the Pack above.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_SkillLocate field)
        {
            field=default(game.ai.client.Action_SkillLocate);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.skillId)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.slot)) return false;
            if(!cbv.UnPack(buff, offset + 20, out field.prefab)) return false;
            if(!cbv.UnPack(buff, offset + 36, out field.range)) return false;
            return true;
        }
        
        /// <summary>
        /// Vector2 table reader for x and y; a missing key leaves that component at 0.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out UnityEngine.Vector2 val)
        {
            val=default(UnityEngine.Vector2);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "x"))
            {translator.Get(L, oldTop + 1, out val.x);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "y"))
            {translator.Get(L, oldTop + 1, out val.y);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// One native call writes both floats, 8 bytes in total. Ray2D places its direction 8 bytes
        /// on to match this width.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, UnityEngine.Vector2 field)
        {
            if(!LuaAPI.xlua_pack_float2(buff, offset, field.x, field.y)) return false;
            return true;
        }
        
        /// <summary>
        /// Same locals-then-assign pattern as Vector3: the result is set only after the native read
        /// succeeds, so a failure leaves (0, 0).
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out UnityEngine.Vector2 field)
        {
            field=default(UnityEngine.Vector2);
            float x = default(float);
            float y = default(float);
            if(!LuaAPI.xlua_unpack_float2(buff, offset, out x, out y)) return false;
            field.x = x;
            field.y = y;
            return true;
        }
        
        /// <summary>
        /// Action_SpeakBubble reader for id, color, word, font, prefab and duetime.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_SpeakBubble val)
        {
            val=default(game.ai.client.Action_SpeakBubble);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "color"))
            {translator.Get(L, oldTop + 1, out val.color);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "word"))
            {translator.Get(L, oldTop + 1, out val.word);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "font"))
            {translator.Get(L, oldTop + 1, out val.font);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "prefab"))
            {translator.Get(L, oldTop + 1, out val.prefab);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "duetime"))
            {translator.Get(L, oldTop + 1, out val.duetime);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id 8 bytes, color 4, word 4, font 4, prefab 16 (20 to 35), and duetime from 36.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_SpeakBubble field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.color)) return false;
            if(!cbv.Pack(buff, offset + 12, field.word)) return false;
            if(!cbv.Pack(buff, offset + 16, field.font)) return false;
            if(!cbv.Pack(buff, offset + 20, field.prefab)) return false;
            if(!cbv.Pack(buff, offset + 36, field.duetime)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the six slots back with the same offsets.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_SpeakBubble field)
        {
            field=default(game.ai.client.Action_SpeakBubble);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.color)) return false;
            if(!cbv.UnPack(buff, offset + 12, out field.word)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.font)) return false;
            if(!cbv.UnPack(buff, offset + 20, out field.prefab)) return false;
            if(!cbv.UnPack(buff, offset + 36, out field.duetime)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_SpeedMulti reader for id and multi.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_SpeedMulti val)
        {
            val=default(game.ai.client.Action_SpeedMulti);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "multi"))
            {translator.Get(L, oldTop + 1, out val.multi);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id at offset and multi at offset + 8.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_SpeedMulti field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.multi)) return false;
            return true;
        }
        
        /// <summary>
        /// Mirror of the Pack above.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_SpeedMulti field)
        {
            field=default(game.ai.client.Action_SpeedMulti);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.multi)) return false;
            return true;
        }
        
        /// <summary>
        /// Action_Transform reader for id, frame, position, rotate and mode.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out game.ai.client.Action_Transform val)
        {
            val=default(game.ai.client.Action_Transform);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "id"))
            {translator.Get(L, oldTop + 1, out val.id);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "frame"))
            {translator.Get(L, oldTop + 1, out val.frame);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "position"))
            {translator.Get(L, oldTop + 1, out val.position);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "rotate"))
            {translator.Get(L, oldTop + 1, out val.rotate);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "mode"))
            {translator.Get(L, oldTop + 1, out val.mode);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// id 8 bytes, frame 8, position 12 (16 to 27), rotate 12 (28 to 39), and mode at 40. At
        /// offset 100, rotate starts at 128 and mode at 140.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, game.ai.client.Action_Transform field)
        {
            if(!cbv.Pack(buff, offset, field.id)) return false;
            if(!cbv.Pack(buff, offset + 8, field.frame)) return false;
            if(!cbv.Pack(buff, offset + 16, field.position)) return false;
            if(!cbv.Pack(buff, offset + 28, field.rotate)) return false;
            if(!cbv.Pack(buff, offset + 40, field.mode)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the five slots back with the same offsets.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out game.ai.client.Action_Transform field)
        {
            field=default(game.ai.client.Action_Transform);
            if(!cbv.UnPack(buff, offset, out field.id)) return false;
            if(!cbv.UnPack(buff, offset + 8, out field.frame)) return false;
            if(!cbv.UnPack(buff, offset + 16, out field.position)) return false;
            if(!cbv.UnPack(buff, offset + 28, out field.rotate)) return false;
            if(!cbv.UnPack(buff, offset + 40, out field.mode)) return false;
            return true;
        }
        
        /// <summary>
        /// Vector4 table reader for x, y, z and w, each optional and defaulting to 0.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out UnityEngine.Vector4 val)
        {
            val=default(UnityEngine.Vector4);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "x"))
            {translator.Get(L, oldTop + 1, out val.x);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "y"))
            {translator.Get(L, oldTop + 1, out val.y);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "z"))
            {translator.Get(L, oldTop + 1, out val.z);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "w"))
            {translator.Get(L, oldTop + 1, out val.w);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// One native four-float write, 16 bytes in x, y, z, w order.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, UnityEngine.Vector4 field)
        {
            if(!LuaAPI.xlua_pack_float4(buff, offset, field.x, field.y, field.z, field.w)) return false;
            return true;
        }
        
        /// <summary>
        /// All-or-nothing read through locals; a false from the native call leaves the zero vector.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out UnityEngine.Vector4 field)
        {
            field=default(UnityEngine.Vector4);
            float x = default(float);
            float y = default(float);
            float z = default(float);
            float w = default(float);
            if(!LuaAPI.xlua_unpack_float4(buff, offset, out x, out y, out z, out w)) return false;
            field.x = x;
            field.y = y;
            field.z = z;
            field.w = w;
            return true;
        }
        
        /// <summary>
        /// Color table reader for r, g, b and a. A missing a leaves alpha at 0, so a table giving
        /// only r = 1, g = 1, b = 1 yields fully transparent white, not opaque white.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out UnityEngine.Color val)
        {
            val=default(UnityEngine.Color);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "r"))
            {translator.Get(L, oldTop + 1, out val.r);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "g"))
            {translator.Get(L, oldTop + 1, out val.g);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "b"))
            {translator.Get(L, oldTop + 1, out val.b);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "a"))
            {translator.Get(L, oldTop + 1, out val.a);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Uses the same four-float call as Vector4, in r, g, b, a order, so a Color and a Vector4
        /// packed at one offset occupy the same 16 bytes.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, UnityEngine.Color field)
        {
            if(!LuaAPI.xlua_pack_float4(buff, offset, field.r, field.g, field.b, field.a)) return false;
            return true;
        }
        
        /// <summary>
        /// Assigns the four channels only after the native read succeeds; on false the color stays
        /// (0, 0, 0, 0).
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out UnityEngine.Color field)
        {
            field=default(UnityEngine.Color);
            float r = default(float);
            float g = default(float);
            float b = default(float);
            float a = default(float);
            if(!LuaAPI.xlua_unpack_float4(buff, offset, out r, out g, out b, out a)) return false;
            field.r = r;
            field.g = g;
            field.b = b;
            field.a = a;
            return true;
        }
        
        /// <summary>
        /// Quaternion table reader for x, y, z and w. default(Quaternion) is all zeros, not the
        /// identity rotation, so a table without w yields w = 0.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out UnityEngine.Quaternion val)
        {
            val=default(UnityEngine.Quaternion);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "x"))
            {translator.Get(L, oldTop + 1, out val.x);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "y"))
            {translator.Get(L, oldTop + 1, out val.y);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "z"))
            {translator.Get(L, oldTop + 1, out val.z);
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "w"))
            {translator.Get(L, oldTop + 1, out val.w);
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Four-float write in x, y, z, w order, the same layout Vector4 uses.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, UnityEngine.Quaternion field)
        {
            if(!LuaAPI.xlua_pack_float4(buff, offset, field.x, field.y, field.z, field.w)) return false;
            return true;
        }
        
        /// <summary>
        /// Same all-or-nothing read as Vector4; a false leaves the all-zero quaternion.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out UnityEngine.Quaternion field)
        {
            field=default(UnityEngine.Quaternion);
            float x = default(float);
            float y = default(float);
            float z = default(float);
            float w = default(float);
            if(!LuaAPI.xlua_unpack_float4(buff, offset, out x, out y, out z, out w)) return false;
            field.x = x;
            field.y = y;
            field.z = z;
            field.w = w;
            return true;
        }
        
        /// <summary>
        /// Ray table reader for origin and direction, each converted as a Vector3.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out UnityEngine.Ray val)
        {
            val=default(UnityEngine.Ray);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "origin"))
            {
                // Ray exposes origin and direction as properties, and C# cannot pass a property as
                // out. Each value therefore goes through a local and is assigned back.
                var originValue = val.origin;
                translator.Get(L, oldTop + 1, out originValue);
                val.origin = originValue;
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "direction"))
            {
                var directionValue = val.direction;
                translator.Get(L, oldTop + 1, out directionValue);
                // Unity's Ray direction setter normalizes its input, so a table direction of (0,
                // 0, 5) is stored as (0, 0, 1).
                val.direction = directionValue;
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Two Vector3 slots through the float3 overload: origin at offset and direction at offset
        /// + 12, 24 bytes in all.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, UnityEngine.Ray field)
        {
            if(!cbv.Pack(buff, offset, field.origin)) return false;
            if(!cbv.Pack(buff, offset + 12, field.direction)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads the two Vector3 slots back through locals, because the members are properties. A
        /// false on origin returns before direction is read.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out UnityEngine.Ray field)
        {
            field=default(UnityEngine.Ray);
            var originValue = field.origin;
            if(!cbv.UnPack(buff, offset, out originValue)) return false;
            field.origin = originValue;
            var directionValue = field.direction;
            if(!cbv.UnPack(buff, offset + 12, out directionValue)) return false;
            field.direction = directionValue;
            return true;
        }
        
        /// <summary>
        /// Bounds table reader for center and extents, using locals for the same property reason as
        /// Ray.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out UnityEngine.Bounds val)
        {
            val=default(UnityEngine.Bounds);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "center"))
            {
                var centerValue = val.center;
                translator.Get(L, oldTop + 1, out centerValue);
                val.center = centerValue;
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "extents"))
            {
                // Only extents, the half-size, is read. A table that carries just a size key
                // leaves extents at zero.
                var extentsValue = val.extents;
                translator.Get(L, oldTop + 1, out extentsValue);
                val.extents = extentsValue;
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// center at offset and extents at offset + 12, both written through the Vector3 float3
        /// overload.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, UnityEngine.Bounds field)
        {
            if(!cbv.Pack(buff, offset, field.center)) return false;
            if(!cbv.Pack(buff, offset + 12, field.extents)) return false;
            return true;
        }
        
        /// <summary>
        /// Mirror of the Pack above, with locals because center and extents are properties.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out UnityEngine.Bounds field)
        {
            field=default(UnityEngine.Bounds);
            var centerValue = field.center;
            if(!cbv.UnPack(buff, offset, out centerValue)) return false;
            field.center = centerValue;
            var extentsValue = field.extents;
            if(!cbv.UnPack(buff, offset + 12, out extentsValue)) return false;
            field.extents = extentsValue;
            return true;
        }
        
        /// <summary>
        /// Ray2D table reader for origin and direction, each converted as a Vector2 through a
        /// local.
        /// </summary>
        public static void UnPack(this CopyByValue cbv, ObjectTranslator translator, RealStatePtr L, int idx, out UnityEngine.Ray2D val)
        {
            val=default(UnityEngine.Ray2D);
            var oldTop = LuaAPI.lua_gettop(L);
            if(Utils.LoadField(L, idx, "origin"))
            {
                var originValue = val.origin;
                translator.Get(L, oldTop + 1, out originValue);
                val.origin = originValue;
            }LuaAPI.lua_pop(L, 1);
            if(Utils.LoadField(L, idx, "direction"))
            {
                var directionValue = val.direction;
                translator.Get(L, oldTop + 1, out directionValue);
                val.direction = directionValue;
            }LuaAPI.lua_pop(L, 1);
        }
        
        /// <summary>
        /// Vector2 origin at offset and direction at offset + 8, 16 bytes in total.
        /// </summary>
        public static bool Pack(this CopyByValue cbv, IntPtr buff, int offset, UnityEngine.Ray2D field)
        {
            if(!cbv.Pack(buff, offset, field.origin)) return false;
            if(!cbv.Pack(buff, offset + 8, field.direction)) return false;
            return true;
        }
        
        /// <summary>
        /// Reads both Vector2 slots back; a false on origin returns with direction still at its
        /// default.
        /// </summary>
        public static bool UnPack(this CopyByValue cbv, IntPtr buff, int offset, out UnityEngine.Ray2D field)
        {
            field=default(UnityEngine.Ray2D);
            var originValue = field.origin;
            if(!cbv.UnPack(buff, offset, out originValue)) return false;
            field.origin = originValue;
            var directionValue = field.direction;
            if(!cbv.UnPack(buff, offset + 8, out directionValue)) return false;
            field.direction = directionValue;
            return true;
        }
    }
    
}
