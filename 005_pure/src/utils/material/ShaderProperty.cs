/*
 * Turns shader property and keyword names into Unity property ids once, as static fields, and
 * remembers each name's hash so a hash can later be turned back into its id. Every id field is
 * made by property_id, which asks Shader.PropertyToID for the id and records the pair in
 * hash_to_property_ids as the type initializes. Keyword names also get ids, the K fields, and
 * shader_map turns those ids back into keyword strings for IntToKey. HashToProperty and IntToKey
 * are lookups only. They depend on the type having been initialized, which any field access or
 * Init causes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace pure.utils.material
{
    /// <summary>
    /// 属性名字引用
    /// </summary>
    public static class ShaderProperty
    {
        /// <summary>
        /// Keyword strings for Material.EnableKeyword and DisableKeyword. The same strings are
        /// registered again below as K ids.
        /// </summary>
        public const string KEY_SAMPLE_SCREEN = "SAMPLE_SCREEN";
        public const string KEY_CUT_OFF = "CUT_OFF";
        public const string KEY_TRANSPARENT = "TRANSPARENT";
        public const string KEY_OCCLUSION_ON = "OCCLUSION_ON";
        public const string KEY_LIGHT_ALWAY = "Always";
        public const string KEY_DISSOLVE_ON = "DISSOLVE_ON";
        public const string KEY_BORDER_OFF = "BORDER_OFF";
        public const string KEY_LAYER_DISPER = "LAYER_DISPER";
        public const string KEY_LAYER_LIGHTCOLOR = "LAYER_LIGHTCOLOR";
        public const string KEY_FORCE_COLOR_ON = "FORCE_COLOR_ON";

        /// <summary>
        /// Must stay declared above the first property_id field: static initializers run in textual
        /// order, so if it were moved below, property_id would find it null during type
        /// initialization.
        /// </summary>
        private readonly static Dictionary<int, int> hash_to_property_ids = new Dictionary<int, int>();

        // 主色，渐变
        public readonly static int TintColor = property_id("_TintColor");
        // IC模型颜色
        public readonly static int Color = property_id("_Color");
        // 局部颜色
        public readonly static int BuffColor = property_id("_BuffColor");
        public readonly static int ForceColor = property_id("_ForceColor");
        // 辉光度
        public readonly static int Emission = property_id("_Emission");
        public readonly static int MouseColor = property_id("_Mouse");
        public readonly static int HitCeoff = property_id("_hitCeoff");
        public readonly static int DissolveThreshold = property_id("_DissolveThreshold");

        
        public readonly static int SkinLayer = property_id("_SKIN");

        // 主贴图
        public readonly static int MainTex = property_id("_MainTex");
        // 法线贴图
        public readonly static int BumpTex = property_id("_BumpTex");
        // 扰动贴图
        public readonly static int NoiseTex = property_id("_NoiseTex");
        // 控制贴图
        public readonly static int ControlTex = property_id("_ControlTex");
        // 辉光贴图
        public readonly static int IlluminTex = property_id("_IlluminTex");

        public readonly static int AlphaTex = property_id("_AlphaTex");
        
        public readonly static int MaskTex = property_id("_MaskTex");

        public readonly static int Offset = property_id("_Offset");
        // 抓名
        public readonly static int RawBackgroundGrab = property_id("_RawBackgroundGrab");
        public readonly static int CutThreshold = property_id("_cutThreshhold");
        public readonly static int ZOffset = property_id("_ZOffset");
        public readonly static int Source = property_id("_Source");
        public readonly static int Dest = property_id("_Dest");
        public readonly static int ZTest = property_id("_ZTest");
        public readonly static int ZWrite = property_id("_ZWrite");

        public readonly static int DisperMask = property_id("_DisperMask");
        public readonly static int DisperGradient = property_id("_DisperGradient");
        public readonly static int DisperDistance = property_id("_DisperDistance");
        public readonly static int DisperTile = property_id("_DisperTile");

        public readonly static int SrcColor = property_id("_SrcColor");
        public readonly static int DstColor = property_id("_DstColor");

        public readonly static int Ratio = property_id("_Ratio");
        public readonly static int RenderQueue = property_id("RenderQueue");

        /// <summary>
        /// Ids made from keyword names. They are used as int handles for keywords, and shader_map
        /// turns them back into the strings that EnableKeyword needs.
        /// </summary>
        public readonly static int KSampleScreen = property_id( "SAMPLE_SCREEN");
        public readonly static int KCutoff = property_id("CUT_OFF");
        public readonly static int KTransparent = property_id("TRANSPARENT");
        public readonly static int KOcclusion = property_id("OCCLUSION_ON");
        public readonly static int KLightAlways = property_id("Always");
        public readonly static int KDissolveOn = property_id("DISSOLVE_ON");

        public readonly static int KBorderOff = property_id("BORDER_OFF");

        public readonly static int KLayerDisper = property_id("LAYER_DISPER");
        public readonly static int KForceColorOn = property_id("FORCE_COLOR_ON");

        /// <summary>
        /// Holds only seven keywords. KBorderOff and KLayerDisper are not listed, so IntToKey
        /// returns false for them. A duplicate key here would throw while the type initializes.
        /// </summary>
        static readonly Dictionary<int, string> shader_map = new Dictionary<int, string>()
        {
            {KSampleScreen, "SAMPLE_SCREEN"},
            {KCutoff, "CUT_OFF"},
            {KTransparent, "TRANSPARENT"},
            {KOcclusion, "OCCLUSION_ON"},
            {KLightAlways, "Always"},
            {KDissolveOn, "DISSOLVE_ON"},
            { KForceColorOn,"FORCE_COLOR_ON"},
        };

        /// <summary>
        /// Hashed the same way as property_id hashes, but never passed through it, so
        /// HashToProperty has no entry for this hash.
        /// </summary>
        public readonly static int KEY_VISIBLE = utils.mathTools.GUID.GetHashCode("VISIBLE");

        /// <summary>
        /// Reading any of these fields forces the static initializers to run, so every property_id
        /// registration is done by the time this returns. The sum wraps silently on overflow in
        /// C#'s default unchecked arithmetic, and it is only a combined number, not a lookup key.
        /// </summary>
        public static int Init()
        {
            int code = 0;
            code += TintColor;
            code += Color;
            code += BuffColor;

            code += Emission;
            code += MouseColor;
            code += HitCeoff;
            code += DissolveThreshold;

            code += SkinLayer;

            code += MainTex;
            code += AlphaTex;
            code += BumpTex;
            code += NoiseTex;
            code += ControlTex;
            code += IlluminTex;

            code += RawBackgroundGrab;
            code += CutThreshold;
            code += DisperMask;
            code += DisperGradient;
            code += DisperDistance;
            code += DisperTile;

            code += Ratio;

            code += Source;
            code += SrcColor;
            code += DstColor;
            code += Dest;
            code += ZTest;
            code += Offset;

            foreach (var k in shader_map.Keys)
            {
                code += k;
            }

            return code;
        }
        /// <summary>
        /// Dictionary.Add throws on a repeated hash. Registering the same name twice, or two names
        /// whose hashes collide, therefore makes the whole type fail to initialize with a
        /// TypeInitializationException.
        /// </summary>
        private static int property_id(string name)
        {
            int id = Shader.PropertyToID(name);
            int hash = utils.mathTools.GUID.GetHashCode(name);
            hash_to_property_ids.Add(hash, id);
            return id;
        }
        /// <summary>
        /// Returns -1 when the hash was never registered. For example, the hash of "_MainTex" gives
        /// the same id as MainTex.
        /// </summary>
        public static int HashToProperty(int hash)
        {
            int val;
            if (!hash_to_property_ids.TryGetValue(hash, out val))
            {
                return -1;
            }
            return val;
        }

        /// <summary>
        /// Only keyword ids listed in shader_map resolve. Any other int returns false and leaves
        /// str null.
        /// </summary>
        public static bool IntToKey(int k, out string str)
        {
            return shader_map.TryGetValue(k, out str);
        }
    }
}
