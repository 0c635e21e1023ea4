/*
 * Declares attributes that tag fields and properties; all except DontExportServerAttribute derive
 * from Unity's PropertyAttribute. They only store their constructor arguments, in read-only
 * properties or public fields, for the code that reads them. Shorter constructors chain to longer
 * ones and fill missing labels with empty strings and missing types with null.
 */
namespace pure.refactor.attributes
{
    using UnityEngine;
    using System;


    /// <summary>
    /// A marker with no data, for a property or field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class LangImageAttribute : UnityEngine.PropertyAttribute
    {
        public LangImageAttribute()
        {
        }
    }



    /// <summary>
    /// 由Mono控制的类禁止导出到服务端
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DontExportServerAttribute : System.Attribute
    {
       
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class EnumFlagAttribute : PropertyAttribute
    {
        public string label { get; }
        /// <summary>
        /// The parameterless form gives an empty label.
        /// </summary>
        public EnumFlagAttribute() : this(string.Empty)
        {
        }

        public EnumFlagAttribute(string desc)
        {
            this.label = desc;
        }
    }


    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class EnumDescriptorAttribute : PropertyAttribute
    {
        public string label { get; }
        public EnumDescriptorAttribute() : this(string.Empty)
        {
        }

        public EnumDescriptorAttribute(string title)
        {
            this.label = title;
        }
    }


    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PropertyDescriptorAttribute : PropertyAttribute
    {
        public string label { get; }
        public string tips { get; }

        /// <summary>
        /// The one-argument form leaves tips empty.
        /// </summary>
        public PropertyDescriptorAttribute(string chn)
        {
            this.label = chn;
            this.tips = string.Empty;
        }


        public PropertyDescriptorAttribute(string chn, string t)
        {
            this.label = chn;
            this.tips = t;
        }
    }



    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class LayerTypeAttribute : PropertyAttribute
    {
        public string label { get; }
        public LayerTypeAttribute() : this(string.Empty)
        {
           
        }

        public LayerTypeAttribute(string l)
        {
            this.label = l;
        }
    }



    
    /// <summary>
    /// 与服务器表绑定
    /// </summary>

    [AttributeUsage(AttributeTargets.Field)]
    public class ExcelAttribute : PropertyAttribute
    {
        /// <summary>
        /// The label is a settable field, while sheet is fixed at construction; the one-argument
        /// form gives an empty label.
        /// </summary>
        public string label;
        public string sheet { get; }


        public ExcelAttribute(string name) : this(name, string.Empty)
        {
        }

        public ExcelAttribute(string name, string title)
        {
            this.sheet = name;
            this.label = title;
        }


    }



    [AttributeUsage(AttributeTargets.Field)]
    public class ComponentGUIDAttribute : PropertyAttribute
    {

        public enum Mode
        {
            Long,
            String,
            ByTransform,
            Stable
        }

        public Mode mode { get; }
        /// <summary>
        /// Defaults to true and can be set as a named argument where the attribute is applied.
        /// </summary>
        public bool canReset = true;

        /// <summary>
        /// The parameterless form uses Mode.Long.
        /// </summary>
        public ComponentGUIDAttribute() : this(Mode.Long)
        {
        }
        
        public ComponentGUIDAttribute(Mode m) {
            mode = m;
        }
    }


    [AttributeUsage(AttributeTargets.Field)]
    public class AssetAttribute : PropertyAttribute
    {
        public string ext { get; }
        public string label { get; }

        public Type type { get; }
        
        /// <summary>
        /// The extension-only forms leave type null; the Type-only form leaves ext empty; label is
        /// empty unless one is given.
        /// </summary>
        public AssetAttribute(string extension) : this(null , extension, string.Empty)
        {
        }

        public AssetAttribute(Type t) : this(t , string.Empty) { }
        public AssetAttribute(Type t , string extension) : this(t , extension, string.Empty) { }
        public AssetAttribute(string extension, string labelName) : this(null , extension, labelName)
        {
        }

        public AssetAttribute(Type t , string extension, string labelName) {
            type        = t;
            ext         = extension;
            label       = labelName;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class AssetPtrAttribute : PropertyAttribute
    {
        /// <summary>
        /// Public fields, so they can be set as named arguments; the parameterless constructor
        /// leaves them null or false.
        /// </summary>
        public string[] extensions;
        public string[] folders;
        public string   label;
        public Type     type;
        /// <summary>
        /// 可为空
        /// </summary>
        public bool     ignorable;


        public AssetPtrAttribute() {
        }

       
        /// <summary>
        /// The label is empty in this form.
        /// </summary>
        public AssetPtrAttribute(Type type): this(type, string.Empty)
        {
        }

        public AssetPtrAttribute(Type type, string label)
        {
            this.type = type;
            this.label = label;
        }
    }





    [AttributeUsage(AttributeTargets.Field)]
    public class TypeLimiteAttribute : PropertyAttribute
    {
        public Type   baseType { get; }
        public Type[] limites { get; }
        public string label { get; }

        /// <summary>
        /// With one type, limites holds just that type; e.g. TypeLimite(typeof(X)) gives baseType X
        /// and limites {X}, because C# prefers this overload over the params form.
        /// </summary>
        public TypeLimiteAttribute(Type type) : this(type, new Type[] { type }, string.Empty)
        {
        }
        
        /// <summary>
        /// With two or more types, the ones after the first become limites, and the base type is
        /// not added to them.
        /// </summary>
        public TypeLimiteAttribute(Type type, params Type[] limteTypes) : this(type, limteTypes, string.Empty)
        {
        }

        public TypeLimiteAttribute(Type type, Type[] limteTypes, string title)
        {
            baseType = type;
            limites = limteTypes;
            label = title;
        }
    }
}
