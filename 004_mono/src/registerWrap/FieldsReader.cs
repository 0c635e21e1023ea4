/*
 * Fills a machine part or tree node from a byte stream and a string pool by reflection. The reader
 * delegates in MachineWrap and TreeWrap all point at Machine or Tree, and those pass the node with
 * CpxCore or TreeCore as the class where the field walk stops. read asks fields_of for the node's
 * runtime type, whose field list is built once and cached, and sets each field in turn from
 * read_value, which picks a decoding by the field's type and recurses into array items. Bytes and
 * pool indexes are consumed strictly in list order, so the order of that list is the stream
 * format.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using pure.database.structure.tree;
using pure.refactor.serialize;
using pure.stateMachine.machine;
using UnityEngine;

namespace registerWrap
{
    /// <summary>
    /// Reader of the machine parts and tree nodes that MachineWrap/TreeWrap register without a
    /// reader of their own. It reads a node's serialized fields in the layout the written readers
    /// follow: the fields declared below CpxCore / TreeCore, base class first, in declaration order;
    /// an action or condition ends with useReplace then replaceLua (so an action starts with its
    /// priority). Enums are ints, strings string-pool indexes, other types go through
    /// ByteArrayTools' field readers (PropertyWrap adds the game's structs), arrays are a count
    /// (-1 for null) then the items. Fields that link other parts (machine parts, tree nodes, Unity
    /// objects, interfaces, delegates) are joined by the decoder and not read here.
    /// </summary>
    internal static class FieldsReader
    {
        /// <summary>
        /// Only instance fields of any access that a class itself declares. Walking the chain one
        /// class at a time then lists each field once, under the class that declares it, and static
        /// fields never enter the stream.
        /// </summary>
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        /// <summary>
        /// Field lists keyed by the node's runtime type. A list is built on the first read of a
        /// type and reused for every later node of that type; it is shared by all callers, so it is
        /// only touched inside the lock in fields_of.
        /// </summary>
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// The signature matches CpxMachineFactory.CpxReader, so the MachineWrap fields further
        /// down can bind to this method directly.
        /// </summary>
        public static void Machine(IByteReader ba, IList<string> sp, CpxCore cpx)
        {
            // CpxCore is the stop type: fields_of never adds it to the chain, so fields declared
            // by CpxCore itself, or by anything above it, are not read from this stream.
            read(ba, sp, cpx, typeof(CpxCore));
        }

        /// <summary>
        /// Same as Machine for tree nodes: the signature matches TreeFactory.ReadCall, and the walk
        /// stops at TreeCore, so TreeCore's own fields are not read here.
        /// </summary>
        public static void Tree(IByteReader ba, IList<string> sp, TreeCore tree)
        {
            read(ba, sp, tree, typeof(TreeCore));
        }

        /// <summary>
        /// The stream position moves with every field. If one field reads more or fewer bytes than
        /// were written for it, every field after it is decoded from the wrong place.
        /// </summary>
        private static void read(IByteReader ba, IList<string> sp, object node, Type root)
        {
            // FieldInfo.SetValue reaches private [SerializeField] fields as well as public ones.
            // If read_value throws partway, the fields set before it keep their new values and the
            // rest keep whatever the node already held.
            foreach (var f in fields_of(node.GetType(), root))
                f.SetValue(node, read_value(ba, sp, f.FieldType, f.Name));
        }

        /// <summary>
        /// The cache key is the type alone, so the root passed on a type's first read fixes its
        /// list for every later call, whichever root those calls pass.
        /// </summary>
        private static FieldInfo[] fields_of(Type type, Type root)
        {
            // Looking up and filling the cache inside one lock keeps two threads from building the
            // same list at once, or from writing the dictionary while another reads it.
            lock (s_fields)
            {
                // On a hit, the array built for the first node of this type is returned, so the
                // chain walk and the attribute checks run once per type.
                if (s_fields.TryGetValue(type, out var cached)) return cached;
                var chain = new List<Type>();
                // Walks from the runtime type up through BaseType until root, inserting each class
                // at the front so the chain ends up base first. Example: for X deriving from Y
                // deriving from CpxCore, the loop sees X then Y and gives [Y, X]. If root is not
                // an ancestor, the walk runs to the top of the hierarchy, and System.Object adds
                // no instance fields.
                for (var t = type; t != null && t != root; t = t.BaseType) chain.Insert(0, t);
                // CpxAction is tested before CpxCondition, so a type deriving from CpxAction uses
                // CpxAction as the owner of the replace fields. A type deriving from neither gets
                // null, and none of its fields are moved.
                var replaceOwner = typeof(CpxAction).IsAssignableFrom(type) ? typeof(CpxAction)
                    : typeof(CpxCondition).IsAssignableFrom(type) ? typeof(CpxCondition) : null;
                // Fields are collected in chain order, base class first, so the fields of a
                // subclass always follow those of its bases in the stream.
                var list = new List<FieldInfo>();
                // The two names are skipped only in the owner's own turn. Example: suppose
                // CpxAction declared priority, useReplace and replaceLua, and an action X declared
                // a float and then a string. The list would be priority, the float, the string,
                // then useReplace and replaceLua.
                foreach (var t in chain)
                    foreach (var f in t.GetFields(Declared))
                        if (serialized(f) && !(t == replaceOwner && (f.Name == "useReplace" || f.Name == "replaceLua")))
                            list.Add(f);
                // Appended after the fields of every subclass, so these two are the last values
                // read for an action or condition, whatever the subclass adds.
                if (replaceOwner != null)
                {
                    // Added without passing through serialized, so these two are read whatever
                    // attributes they carry.
                    list.Add(replaceOwner.GetField("useReplace"));
                    list.Add(replaceOwner.GetField("replaceLua"));
                }
                // The array stored here is shared by every later caller of this type; read only
                // iterates it and never changes it.
                return s_fields[type] = list.ToArray();
            }
        }

        /// <summary>
        /// Decides which fields the stream holds. Any change here moves the byte layout that every
        /// already written node depends on.
        /// </summary>
        private static bool serialized(FieldInfo f)
        {
            // Readonly fields, [NonSerialized] fields and fields whose names contain '<' are
            // dropped. C# source cannot declare a name with '<'; such names belong to hidden
            // members such as the backing fields of auto-properties.
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name.IndexOf('<') >= 0) return false;
            // A non-public field counts only when it carries [SerializeField], following Unity's
            // serialization rule. Example: a private float marked [SerializeField] is read, and a
            // plain private float is not.
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            // For an array, the element type decides, so a public Transform[] is skipped just like
            // a Transform. Only one level is unwrapped: the element of int[][] is int[], which
            // passes this check.
            var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Excluded fields take no bytes. Adding such a field to a node class leaves the layout
            // unchanged, while adding any other public field puts a new value at its place in the
            // order.
            return !(typeof(CpxCore).IsAssignableFrom(t) || typeof(TreeCore).IsAssignableFrom(t) ||
                     typeof(UnityEngine.Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface);
        }

        /// <summary>
        /// Returns the value of one field or array item, taking bytes from ba and strings from sp.
        /// field only names the field in the error message.
        /// </summary>
        private static object read_value(IByteReader ba, IList<string> sp, Type type, string field)
        {
            // Enums are tested first, so they never reach ByteArrayTools. Enum.ToObject also
            // accepts an int outside the named values and returns it as that enum type.
            if (type.IsEnum) return Enum.ToObject(type, ba.ReadInt());
            // A registered reader wins over the array format, so an array type that has its own
            // reader is decoded by that reader and not as a count followed by items.
            var reader = ByteArrayTools.Get(type);
            // The reader also gets the string pool, so readers of strings, or of types that hold
            // strings, can turn pool indexes into text through the same sp.
            if (reader != null) return reader.ReadObject(ba, sp);
            // A type with no reader that is not an array stops the whole node read with this
            // exception. For example, a List<int> field throws here unless ByteArrayTools has a
            // reader for it, because only arrays have a fallback.
            if (!type.IsArray) throw new Exception($"no reader of {type} for field {field}");
            // Count prefix: any negative count gives null and reads no items, and zero gives an
            // empty array, not null.
            var count = ba.ReadInt();
            if (count < 0) return null;
            var item = type.GetElementType();
            // Array.CreateInstance builds an array of the field's exact element type, so SetValue
            // on the field accepts it. Example: a float[] written as count 2 followed by two
            // floats becomes a float[2].
            var array = Array.CreateInstance(item, count);
            // Each item goes back through read_value, so items follow the same rules. Enum items
            // are ints, items with a reader use it, and nested arrays carry their own counts: an
            // int[][] reads an outer count, then a count and items for each inner array.
            for (int i = 0; i < count; i++)
                array.SetValue(read_value(ba, sp, item, field), i);
            return array;
        }
    }

    public partial class MachineWrap
    {
        /// <summary>
        /// Every field here is a CpxReader bound to FieldsReader.Machine, so they all read the same
        /// way: the layout comes from the runtime type of the node passed in, not from which field
        /// is used. A part whose stream does not follow the reflected field order cannot be read
        /// correctly through these fields.
        /// </summary>
        private static readonly CpxMachineFactory.CpxReader
            __aiact_addprefab_reader__ = FieldsReader.Machine,
            __aiact_assistcheckhostmode_reader__ = FieldsReader.Machine,
            __aiact_attack_reader__ = FieldsReader.Machine,
            __aiact_backactiontree_reader__ = FieldsReader.Machine,
            __aiact_blockbyscenemode_reader__ = FieldsReader.Machine,
            __aiact_blockonbuff_reader__ = FieldsReader.Machine,
            __aiact_blockonmode_reader__ = FieldsReader.Machine,
            __aiact_buffblind_reader__ = FieldsReader.Machine,
            __aiact_callhelp_reader__ = FieldsReader.Machine,
            __aiact_callpolice_reader__ = FieldsReader.Machine,
            __aiact_chase_reader__ = FieldsReader.Machine,
            __aiact_flee_reader__ = FieldsReader.Machine,
            __aiact_followposition_reader__ = FieldsReader.Machine,
            __aiact_followtarget_reader__ = FieldsReader.Machine,
            __aiact_hasattackvo_reader__ = FieldsReader.Machine,
            __aiact_help_reader__ = FieldsReader.Machine,
            __aiact_initchildrenderer_reader__ = FieldsReader.Machine,
            __aiact_initfogexplorer_reader__ = FieldsReader.Machine,
            __aiact_initlabel_reader__ = FieldsReader.Machine,
            __aiact_initpathdash_reader__ = FieldsReader.Machine,
            __aiact_initpathguide_reader__ = FieldsReader.Machine,
            __aiact_initrenderer_reader__ = FieldsReader.Machine,
            __aiact_onhit_reader__ = FieldsReader.Machine,
            __aiact_onkill_reader__ = FieldsReader.Machine,
            __aiact_panel_reader__ = FieldsReader.Machine,
            __aiact_partoff_reader__ = FieldsReader.Machine,
            __aiact_receivemessage_reader__ = FieldsReader.Machine,
            __aiact_removetarget_reader__ = FieldsReader.Machine,
            __aiact_removetargetonrelation_reader__ = FieldsReader.Machine,
            __aiact_runactiontree_reader__ = FieldsReader.Machine,
            __aiact_searchtarget_reader__ = FieldsReader.Machine,
            __aiact_selectskill_reader__ = FieldsReader.Machine,
            __aiact_setanimator_reader__ = FieldsReader.Machine,
            __aiact_setinteractive_reader__ = FieldsReader.Machine,
            __aiact_setmode_reader__ = FieldsReader.Machine,
            __aiact_setvisible_reader__ = FieldsReader.Machine,
            __aiact_think_reader__ = FieldsReader.Machine,
            __aicon_distancecheck_reader__ = FieldsReader.Machine,
            __aicon_distancetohost_reader__ = FieldsReader.Machine,
            __aicon_hasactiontree_reader__ = FieldsReader.Machine,
            __aicon_hasattackvo_reader__ = FieldsReader.Machine,
            __aicon_hasbuff_reader__ = FieldsReader.Machine,
            __aicon_hasmission_reader__ = FieldsReader.Machine,
            __aicon_hastarget_reader__ = FieldsReader.Machine,
            __aicon_hastask_reader__ = FieldsReader.Machine,
            __aicon_inchasearea_reader__ = FieldsReader.Machine,
            __aicon_inmode_reader__ = FieldsReader.Machine,
            __aicon_inscenespecialmode_reader__ = FieldsReader.Machine,
            __aicon_isiofire_reader__ = FieldsReader.Machine,
            __aicon_isiomove_reader__ = FieldsReader.Machine,
            __aicon_runtimeparameter_reader__ = FieldsReader.Machine,
            __aicon_selected_reader__ = FieldsReader.Machine,
            __aicon_targetmode_reader__ = FieldsReader.Machine,
            __cpxact_blockonparameter_reader__ = FieldsReader.Machine,
            __cpxact_delay_reader__ = FieldsReader.Machine,
            __cpxact_lua_reader__ = FieldsReader.Machine,
            __cpxact_parallelselector_reader__ = FieldsReader.Machine,
            __cpxact_randomelement_reader__ = FieldsReader.Machine,
            __cpxact_randomsequence_reader__ = FieldsReader.Machine,
            __cpxact_repeat_reader__ = FieldsReader.Machine,
            __cpxact_selector_reader__ = FieldsReader.Machine,
            __cpxact_setinited_reader__ = FieldsReader.Machine,
            __cpxact_setparameter_reader__ = FieldsReader.Machine,
            __cpxact_subcontrol_reader__ = FieldsReader.Machine,
            __cpxcondition_and_reader__ = FieldsReader.Machine,
            __cpxcondition_iscpxinited_reader__ = FieldsReader.Machine,
            __cpxcondition_lua_reader__ = FieldsReader.Machine,
            __cpxcondition_or_reader__ = FieldsReader.Machine,
            __cpxcondition_parameter_reader__ = FieldsReader.Machine,
            __cpxparameter_reader__ = FieldsReader.Machine,
            __cpxstate_action_reader__ = FieldsReader.Machine,
            __cpxstate_any_reader__ = FieldsReader.Machine,
            __cpxstate_exit_reader__ = FieldsReader.Machine,
            __hostact_detectfocus_reader__ = FieldsReader.Machine,
            __hostact_detectsurround_reader__ = FieldsReader.Machine,
            __hostact_farawaytarget_reader__ = FieldsReader.Machine,
            __hostact_hostexecuted_reader__ = FieldsReader.Machine,
            __hostact_ioattack_reader__ = FieldsReader.Machine,
            __hostact_iomove_reader__ = FieldsReader.Machine,
            __hostact_movepath_reader__ = FieldsReader.Machine,
            __hostact_movepush_reader__ = FieldsReader.Machine,
            __hostact_movepushpath_reader__ = FieldsReader.Machine,
            __hostact_movetotarget_reader__ = FieldsReader.Machine,
            __hostact_settargetselected_reader__ = FieldsReader.Machine,
            __hostact_settaskstatus_reader__ = FieldsReader.Machine,
            __hostact_stand_reader__ = FieldsReader.Machine,
            __hostact_timeoverio_reader__ = FieldsReader.Machine,
            __loginact_bindwrap_reader__ = FieldsReader.Machine,
            __loginact_calllua_reader__ = FieldsReader.Machine,
            __loginact_enterlogoshow_reader__ = FieldsReader.Machine,
            __loginact_forcereinstall_reader__ = FieldsReader.Machine,
            __loginact_initdata_reader__ = FieldsReader.Machine,
            __loginact_initlang_reader__ = FieldsReader.Machine,
            __loginact_initmediator_reader__ = FieldsReader.Machine,
            __loginact_initshader_reader__ = FieldsReader.Machine,
            __loginact_initstyle_reader__ = FieldsReader.Machine,
            __loginact_loadpatch_reader__ = FieldsReader.Machine,
            __loginact_loadversion_reader__ = FieldsReader.Machine,
            __loginact_openview_reader__ = FieldsReader.Machine,
            __loginact_preloadshow_reader__ = FieldsReader.Machine,
            __loginact_startlua_reader__ = FieldsReader.Machine,
            __logincon_hasdirtyasset_reader__ = FieldsReader.Machine,
            __logincon_isabi_reader__ = FieldsReader.Machine,
            __logincon_islowcritical_reader__ = FieldsReader.Machine,
            __logincon_isnetwork_reader__ = FieldsReader.Machine,
            __logincon_isstreamhigh_reader__ = FieldsReader.Machine,
            __logincon_isversionhigher_reader__ = FieldsReader.Machine,
            __logincon_isversionupdate_reader__ = FieldsReader.Machine,
            __sceneact_closepanel_reader__ = FieldsReader.Machine,
            __sceneact_initstarter_reader__ = FieldsReader.Machine,
            __sceneact_lastloadaction_reader__ = FieldsReader.Machine,
            __sceneact_openpanel_reader__ = FieldsReader.Machine,
            __sceneact_transitionshow_reader__ = FieldsReader.Machine,
            __sceneact_unloadunusedasset_reader__ = FieldsReader.Machine,
            __sceneact_waitpreshowtask_reader__ = FieldsReader.Machine;
    }

    public partial class TreeWrap
    {
        /// <summary>
        /// As in MachineWrap, each TreeFactory.ReadCall here is bound to FieldsReader.Tree. The
        /// node's runtime type alone decides which fields are read, so these fields differ only in
        /// their names.
        /// </summary>
        private static readonly TreeFactory.ReadCall
            __bulletact_animationmove_reader__ = FieldsReader.Tree,
            __bulletact_bindbone_reader__ = FieldsReader.Tree,
            __bulletact_buffarea_reader__ = FieldsReader.Tree,
            __bulletact_captureround_reader__ = FieldsReader.Tree,
            __bulletact_chain_reader__ = FieldsReader.Tree,
            __bulletact_collide_reader__ = FieldsReader.Tree,
            __bulletact_create_reader__ = FieldsReader.Tree,
            __bulletact_createtrap_reader__ = FieldsReader.Tree,
            __bulletact_disposewithrunner_reader__ = FieldsReader.Tree,
            __bulletact_dissolve_reader__ = FieldsReader.Tree,
            __bulletact_fall_reader__ = FieldsReader.Tree,
            __bulletact_fetchtarget_reader__ = FieldsReader.Tree,
            __bulletact_fly_reader__ = FieldsReader.Tree,
            __bulletact_flysin_reader__ = FieldsReader.Tree,
            __bulletact_follow_reader__ = FieldsReader.Tree,
            __bulletact_lookat_reader__ = FieldsReader.Tree,
            __bulletact_parabola_reader__ = FieldsReader.Tree,
            __bulletact_play_reader__ = FieldsReader.Tree,
            __bulletact_seek_reader__ = FieldsReader.Tree,
            __bulletact_tween_reader__ = FieldsReader.Tree,
            __bulletact_twirl_reader__ = FieldsReader.Tree,
            __bulletcapture_addbuff_reader__ = FieldsReader.Tree,
            __bulletcapture_lockslot_reader__ = FieldsReader.Tree,
            __bulletcapture_speedslow_reader__ = FieldsReader.Tree,
            __bulletcon_life_reader__ = FieldsReader.Tree,
            __bulletcon_screenseektarget_reader__ = FieldsReader.Tree,
            __bulletcon_searchtarget_reader__ = FieldsReader.Tree,
            __bulletemitter_bounce_reader__ = FieldsReader.Tree,
            __bulletemitter_line_reader__ = FieldsReader.Tree,
            __bulletemitter_normal_reader__ = FieldsReader.Tree,
            __bulletposition_area_reader__ = FieldsReader.Tree,
            __bulletposition_dividspace_reader__ = FieldsReader.Tree,
            __bulletposition_hostposition_reader__ = FieldsReader.Tree,
            __bulletposition_line_reader__ = FieldsReader.Tree,
            __bulletposition_resetdestiny_reader__ = FieldsReader.Tree,
            __bulletposition_ring_reader__ = FieldsReader.Tree,
            __bulletposition_screen_reader__ = FieldsReader.Tree,
            __bulletposition_searchinsight_reader__ = FieldsReader.Tree,
            __bulletposition_sector_reader__ = FieldsReader.Tree,
            __dialog_button_reader__ = FieldsReader.Tree,
            __dialog_content_reader__ = FieldsReader.Tree,
            __dialog_group_reader__ = FieldsReader.Tree,
            __firefxact_animation_reader__ = FieldsReader.Tree,
            __firefxact_breakablewait_reader__ = FieldsReader.Tree,
            __firefxact_calcanimindex_reader__ = FieldsReader.Tree,
            __firefxact_changeweapon_reader__ = FieldsReader.Tree,
            __firefxact_chasemove_reader__ = FieldsReader.Tree,
            __firefxact_clearcdonslot_reader__ = FieldsReader.Tree,
            __firefxact_controlmove_reader__ = FieldsReader.Tree,
            __firefxact_controlorient_reader__ = FieldsReader.Tree,
            __firefxact_correctorient_reader__ = FieldsReader.Tree,
            __firefxact_dispatchevent_reader__ = FieldsReader.Tree,
            __firefxact_fireskill_reader__ = FieldsReader.Tree,
            __firefxact_globaltimescale_reader__ = FieldsReader.Tree,
            __firefxact_hitrebound_reader__ = FieldsReader.Tree,
            __firefxact_holdkey_reader__ = FieldsReader.Tree,
            __firefxact_limitattackorient_reader__ = FieldsReader.Tree,
            __firefxact_lookat_reader__ = FieldsReader.Tree,
            __firefxact_lookattarget_reader__ = FieldsReader.Tree,
            __firefxact_markcdclearflag_reader__ = FieldsReader.Tree,
            __firefxact_move_reader__ = FieldsReader.Tree,
            __firefxact_movetotarget_reader__ = FieldsReader.Tree,
            __firefxact_npcsetinsteractive_reader__ = FieldsReader.Tree,
            __firefxact_onhithandler_reader__ = FieldsReader.Tree,
            __firefxact_presskey_reader__ = FieldsReader.Tree,
            __firefxact_radialblur_reader__ = FieldsReader.Tree,
            __firefxact_randomcurve_reader__ = FieldsReader.Tree,
            __firefxact_setcombo_reader__ = FieldsReader.Tree,
            __firefxact_setmode_reader__ = FieldsReader.Tree,
            __firefxact_setskillextracd_reader__ = FieldsReader.Tree,
            __firefxact_settargetlimite_reader__ = FieldsReader.Tree,
            __firefxact_shakesscreen_reader__ = FieldsReader.Tree,
            __firefxact_shield_reader__ = FieldsReader.Tree,
            __firefxact_skillprotect_reader__ = FieldsReader.Tree,
            __firefxact_sound_reader__ = FieldsReader.Tree,
            __firefxact_stopcamerafollow_reader__ = FieldsReader.Tree,
            __firefxact_summon_reader__ = FieldsReader.Tree,
            __firefxact_taunt_reader__ = FieldsReader.Tree,
            __firefxact_tempantihit_reader__ = FieldsReader.Tree,
            __firefxact_timescale_reader__ = FieldsReader.Tree,
            __firefxact_turnorient_reader__ = FieldsReader.Tree,
            __firefxact_tweentotarget_reader__ = FieldsReader.Tree,
            __firefxact_uieffect_reader__ = FieldsReader.Tree,
            __firefxact_waithitdone_reader__ = FieldsReader.Tree,
            __firefxcon_actionindex_reader__ = FieldsReader.Tree,
            __firefxcon_checkcombotime_reader__ = FieldsReader.Tree,
            __firefxcon_checkhitindex_reader__ = FieldsReader.Tree,
            __firefxcon_checkhitqty_reader__ = FieldsReader.Tree,
            __firefxcon_checkmonstertype_reader__ = FieldsReader.Tree,
            __firefxcon_countsurround_reader__ = FieldsReader.Tree,
            __firefxcon_holdkeytime_reader__ = FieldsReader.Tree,
            __firefxcon_iscritical_reader__ = FieldsReader.Tree,
            __firefxcon_isdoublehit_reader__ = FieldsReader.Tree,
            __firefxcon_ishost_reader__ = FieldsReader.Tree,
            __firefxcon_iskillhit_reader__ = FieldsReader.Tree,
            __firefxcon_onhit_reader__ = FieldsReader.Tree,
            __firefxcon_removetarget_reader__ = FieldsReader.Tree,
            __firefxcon_searchsummon_reader__ = FieldsReader.Tree,
            __firefxcon_searchtarget_reader__ = FieldsReader.Tree,
            __firefxcon_timetoprevfiretime_reader__ = FieldsReader.Tree,
            __firefxhit_addbuff_reader__ = FieldsReader.Tree,
            __firefxhit_addhitpower_reader__ = FieldsReader.Tree,
            __firefxhit_break_reader__ = FieldsReader.Tree,
            __firefxhit_buff_reader__ = FieldsReader.Tree,
            __firefxhit_callbuff_reader__ = FieldsReader.Tree,
            __firefxhit_callfightevent_reader__ = FieldsReader.Tree,
            __firefxhit_checkhittarget_reader__ = FieldsReader.Tree,
            __firefxhit_damage_reader__ = FieldsReader.Tree,
            __firefxhit_hitaway_reader__ = FieldsReader.Tree,
            __firefxhit_hitdnf_reader__ = FieldsReader.Tree,
            __firefxhit_hitpull_reader__ = FieldsReader.Tree,
            __firefxhit_hitpunch_reader__ = FieldsReader.Tree,
            __firefxhit_hitpush_reader__ = FieldsReader.Tree,
            __firefxhit_itertargets_reader__ = FieldsReader.Tree,
            __firefxhit_runtimeproperty_add_reader__ = FieldsReader.Tree,
            __firefxhit_runtimeproperty_set_reader__ = FieldsReader.Tree,
            __firefxhit_screentargetrotate_reader__ = FieldsReader.Tree,
            __firefxhit_setflytext_reader__ = FieldsReader.Tree,
            __firefxhit_sethitphase_reader__ = FieldsReader.Tree,
            __firefxhit_setskillceoff_reader__ = FieldsReader.Tree,
            __firefxhit_triggerpropbuff_reader__ = FieldsReader.Tree,
            __panelsetting_animationonly_reader__ = FieldsReader.Tree,
            __panelsetting_autoclose_reader__ = FieldsReader.Tree,
            __panelsetting_childselect_reader__ = FieldsReader.Tree,
            __panelsetting_childstack_reader__ = FieldsReader.Tree,
            __panelsetting_cull_reader__ = FieldsReader.Tree,
            __panelsetting_duration_reader__ = FieldsReader.Tree,
            __panelsetting_lua_reader__ = FieldsReader.Tree,
            __panelsetting_module_reader__ = FieldsReader.Tree,
            __panelsetting_tweenscreen_reader__ = FieldsReader.Tree,
            __personality_callpolice_reader__ = FieldsReader.Tree,
            __personality_investigate_reader__ = FieldsReader.Tree,
            __personality_itertargetinsight_reader__ = FieldsReader.Tree,
            __personality_onmode_reader__ = FieldsReader.Tree,
            __personality_property_reader__ = FieldsReader.Tree,
            __sceneact_activatemission_reader__ = FieldsReader.Tree,
            __sceneact_addprefab_reader__ = FieldsReader.Tree,
            __sceneact_animation_reader__ = FieldsReader.Tree,
            __sceneact_bubble_reader__ = FieldsReader.Tree,
            __sceneact_callbuildingbuff_reader__ = FieldsReader.Tree,
            __sceneact_callpathfinish_reader__ = FieldsReader.Tree,
            __sceneact_camelacticity_reader__ = FieldsReader.Tree,
            __sceneact_camlock_reader__ = FieldsReader.Tree,
            __sceneact_camorthsize_reader__ = FieldsReader.Tree,
            __sceneact_camtween_reader__ = FieldsReader.Tree,
            __sceneact_changecpx_reader__ = FieldsReader.Tree,
            __sceneact_changesummoner_reader__ = FieldsReader.Tree,
            __sceneact_collideplant_reader__ = FieldsReader.Tree,
            __sceneact_collidesetting_reader__ = FieldsReader.Tree,
            __sceneact_countonnavlayer_reader__ = FieldsReader.Tree,
            __sceneact_curvemove_reader__ = FieldsReader.Tree,
            __sceneact_deadanim_reader__ = FieldsReader.Tree,
            __sceneact_dissovle_reader__ = FieldsReader.Tree,
            __sceneact_enterarea_reader__ = FieldsReader.Tree,
            __sceneact_fight_reader__ = FieldsReader.Tree,
            __sceneact_gototarget_reader__ = FieldsReader.Tree,
            __sceneact_groundcolor_reader__ = FieldsReader.Tree,
            __sceneact_jump_reader__ = FieldsReader.Tree,
            __sceneact_linearchase_reader__ = FieldsReader.Tree,
            __sceneact_lockio_reader__ = FieldsReader.Tree,
            __sceneact_lookat_reader__ = FieldsReader.Tree,
            __sceneact_onnavlayer_reader__ = FieldsReader.Tree,
            __sceneact_path_reader__ = FieldsReader.Tree,
            __sceneact_playbullet_reader__ = FieldsReader.Tree,
            __sceneact_playfx_reader__ = FieldsReader.Tree,
            __sceneact_playplot_reader__ = FieldsReader.Tree,
            __sceneact_position_reader__ = FieldsReader.Tree,
            __sceneact_randomteleport_reader__ = FieldsReader.Tree,
            __sceneact_setchildactive_reader__ = FieldsReader.Tree,
            __sceneact_setfooteffect_reader__ = FieldsReader.Tree,
            __sceneact_setfootprint_reader__ = FieldsReader.Tree,
            __sceneact_setfxtarget_reader__ = FieldsReader.Tree,
            __sceneact_setgameobjectactive_reader__ = FieldsReader.Tree,
            __sceneact_setjumppath_reader__ = FieldsReader.Tree,
            __sceneact_setnavlayer_reader__ = FieldsReader.Tree,
            __sceneact_setocclusion_reader__ = FieldsReader.Tree,
            __sceneact_setrvo_reader__ = FieldsReader.Tree,
            __sceneact_setscratch_reader__ = FieldsReader.Tree,
            __sceneact_setshadow_reader__ = FieldsReader.Tree,
            __sceneact_setweather_reader__ = FieldsReader.Tree,
            __sceneact_sound_reader__ = FieldsReader.Tree,
            __sceneact_soundsource_reader__ = FieldsReader.Tree,
            __sceneact_soundvolumn_reader__ = FieldsReader.Tree,
            __sceneact_speakbasic_reader__ = FieldsReader.Tree,
            __sceneact_speakpanel_reader__ = FieldsReader.Tree,
            __sceneact_stationactivate_reader__ = FieldsReader.Tree,
            __sceneact_stationpanel_reader__ = FieldsReader.Tree,
            __sceneact_teleportactive_reader__ = FieldsReader.Tree,
            __sceneact_uieffect_reader__ = FieldsReader.Tree,
            __sceneact_uishowhide_reader__ = FieldsReader.Tree,
            __sceneact_waitbutton_reader__ = FieldsReader.Tree,
            __scenebuff_speed_reader__ = FieldsReader.Tree,
            __scenecon_actionmode_reader__ = FieldsReader.Tree,
            __scenecon_career_reader__ = FieldsReader.Tree,
            __scenecon_distancecompare_reader__ = FieldsReader.Tree,
            __scenecon_gender_reader__ = FieldsReader.Tree,
            __scenecon_hasmission_reader__ = FieldsReader.Tree,
            __scenecon_hasscene_reader__ = FieldsReader.Tree,
            __scenecon_hasstation_reader__ = FieldsReader.Tree,
            __scenecon_hasthing_reader__ = FieldsReader.Tree,
            __scenecon_hero_reader__ = FieldsReader.Tree,
            __scenecon_navlayercheck_reader__ = FieldsReader.Tree,
            __scenecon_neareatobj_reader__ = FieldsReader.Tree,
            __scenecon_npcenteridlecount_reader__ = FieldsReader.Tree,
            __scenecon_property_reader__ = FieldsReader.Tree,
            __scenefx_colormatrix_reader__ = FieldsReader.Tree,
            __scenefx_dispertile_reader__ = FieldsReader.Tree,
            __scenenpc_adhere_reader__ = FieldsReader.Tree,
            __scenenpc_callmakeinteractivedrop_reader__ = FieldsReader.Tree,
            __scenenpc_centerwander_reader__ = FieldsReader.Tree,
            __scenenpc_changeactionsource_reader__ = FieldsReader.Tree,
            __scenenpc_changemode_reader__ = FieldsReader.Tree,
            __scenenpc_changerelatioin_reader__ = FieldsReader.Tree,
            __scenenpc_changethink_reader__ = FieldsReader.Tree,
            __scenenpc_clearactioncache_reader__ = FieldsReader.Tree,
            __scenenpc_fightwander_reader__ = FieldsReader.Tree,
            __scenenpc_ismode_reader__ = FieldsReader.Tree,
            __scenenpc_openfuncpanel_reader__ = FieldsReader.Tree,
            __scenenpc_openpanel_reader__ = FieldsReader.Tree,
            __scenenpc_patrolarea_reader__ = FieldsReader.Tree,
            __scenenpc_patrolpath_reader__ = FieldsReader.Tree,
            __scenenpc_patrolrange_reader__ = FieldsReader.Tree,
            __scenenpc_peronalityproperty_reader__ = FieldsReader.Tree,
            __scenenpc_setinteractive_reader__ = FieldsReader.Tree,
            __scenenpc_setnearbyarea_reader__ = FieldsReader.Tree,
            __scenenpc_setnearbyprefab_reader__ = FieldsReader.Tree,
            __scenenpc_useskill_reader__ = FieldsReader.Tree,
            __scenenpc_waitpanelclose_reader__ = FieldsReader.Tree,
            __sceneplot_actor_reader__ = FieldsReader.Tree,
            __sceneplot_filmscreen_reader__ = FieldsReader.Tree,
            __sceneplot_panel_reader__ = FieldsReader.Tree,
            __sceneplot_panelcontent_reader__ = FieldsReader.Tree,
            __sceneplot_targetactor_reader__ = FieldsReader.Tree,
            __sceneplot_targetactorgroup_reader__ = FieldsReader.Tree,
            __scenetween_color_reader__ = FieldsReader.Tree,
            __scenetween_lookat_reader__ = FieldsReader.Tree,
            __scenetween_orient_reader__ = FieldsReader.Tree,
            __scenetween_path_reader__ = FieldsReader.Tree,
            __scenetween_position_reader__ = FieldsReader.Tree,
            __scenetween_scale_reader__ = FieldsReader.Tree,
            __scenetween_translate_reader__ = FieldsReader.Tree,
            __scenetween_tweenchildposition_reader__ = FieldsReader.Tree;
    }
}
