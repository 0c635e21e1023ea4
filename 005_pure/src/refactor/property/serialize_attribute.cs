/*
 * Turns a type's members that carry EditableAttribute into EditableProperty wrappers, ordered by
 * the attribute's order and cached per type, and uses them to get, set, copy, read and write
 * member values. Each wrapper works through a PropertyInfo, a FieldInfo or the delegates of a
 * RuntimePropertyInfo, depending on which constructor made it. ReadByte handles enums, then types
 * with a reader in ByteArrayTools, then nested types already in the cache; WriteByte handles enums
 * and a fixed table of types. The caches are static and shared, so AddProperties and
 * ClearPropertyCache affect every later lookup.
 */
namespace pure.refactor.property
{
    using System.Collections.Generic;
    using UnityEngine;
    using System.Reflection;
    using System;
    using System.Collections.Generic;

    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field)]
    public class EditableAttribute : System.Attribute
    {
        /// <summary>
        /// Sort key for GetProperties; lower values come first, and the default is 0.
        /// </summary>
        public int order { get; set; }
    }



    [System.AttributeUsage(System.AttributeTargets.Struct)]
    public class SerializeStructAttribute : System.Attribute
    {
        public SerializeStructAttribute() { }
    }


    public class EditableProperty
    {

        /// <summary>
        /// Signature of the stream_writer entries: the property, the object that owns it, the
        /// output buffer and the string pool.
        /// </summary>
        public delegate void StreamWriter(EditableProperty p , object o  , pure.refactor.serialize.ByteArray ba , pure.database.structure.ValuePool<string> stringPool);


        enum Mode
        {
            Property,
            Field,
            Runtime
        }



        /// <summary>
        /// Compares by order only; List.Sort is not stable, so members with the same order may come
        /// out in any sequence.
        /// </summary>
        private class PropertyComparer : IComparer<KeyValuePair<EditableAttribute, EditableProperty>>
        {
            public int Compare(KeyValuePair<EditableAttribute, EditableProperty> a, KeyValuePair<EditableAttribute, EditableProperty> b)
            {
                return a.Key.order.CompareTo(b.Key.order);
            }
        }

        private static readonly PropertyComparer s_compare = new PropertyComparer();
        /// <summary>
        /// Holds the results of GetProperties and the arrays given to AddProperties; ReadByte also
        /// looks nested types up here.
        /// </summary>
        private static Dictionary<System.Type, EditableProperty[]> properties_cache = new Dictionary<System.Type, EditableProperty[]>();
        /// <summary>
        /// Scratch list reused by GetProperties and cleared after each build.
        /// </summary>
        private static List<KeyValuePair<EditableAttribute, EditableProperty>> helpSortList = new List<KeyValuePair<EditableAttribute, EditableProperty>>();
        public System.Type propertyType { get; private set; }

        public string propertyName { get; private set; }

        System.Func<object, object> _getValueDelegate;
        System.Action<object, object> _setValueDelegate;
        System.Action<object, object> _copierDelegate;

        System.Reflection.PropertyInfo _property;
        System.Reflection.FieldInfo _field;
        private const System.Reflection.BindingFlags binding = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

        Mode _mode;

        public EditableProperty(System.Reflection.PropertyInfo property)
        {
            _property = property;
            // A Nullable<T> member reports T, e.g. int? gives int, so the reader and writer tables
            // are looked up by the underlying type.
            propertyType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            propertyName = property.Name;
            _mode = Mode.Property;
        }

        public EditableProperty(System.Reflection.FieldInfo field)
        {
            propertyType = Nullable.GetUnderlyingType(field.FieldType) ?? field.FieldType;
            propertyName = field.Name;
            _field = field;
            _mode = Mode.Field;
        }

        /// <summary>
        /// No reflection data: get, set and copy go to the supplied delegates.
        /// </summary>
        public EditableProperty(string name, RuntimePropertyInfo info)
        {
            propertyName = name;
            _getValueDelegate = info.getter;
            _setValueDelegate = info.setter;
            _copierDelegate = info.copier;
            propertyType = info.propertyType;
            _mode = Mode.Runtime;
        }


        public object GetValue(object body)
        {
            switch (_mode)
            {
                case Mode.Runtime:
                    return _getValueDelegate(body);

                case Mode.Property:
                    return _property.GetValue(body, null);


                case Mode.Field:
                    return _field.GetValue(body);
            }

            return null;
        }



        /// <summary>
        /// In game mode, setting through a field or property logs an error but still sets the
        /// value; Runtime wrappers never log.
        /// </summary>
        public void SetValue(object body, object value)
        {

            switch (_mode)
            {
                case Mode.Runtime:
                    _setValueDelegate(body, value);
                    return;


                case Mode.Field:
                    _field.SetValue(body, value);
                    if (pure.assetdb.AssetUtils.isGameMode == true)
                    {
                        pure.utils.debug.GlobalLogger.Error($"{body} using native to set Field {propertyName} ");
                    }
                    return;


                case Mode.Property:
                    if (pure.assetdb.AssetUtils.isGameMode == true)
                    {
                        pure.utils.debug.GlobalLogger.Error($"{body} using native to set Property {propertyName} ");
                    }
                    _property.SetValue(body, value, null);
                    return;
            }
        }


        public void Copy(object src, object dst)
        {
            // Only Runtime wrappers can carry a copier; without one, the value is read from src
            // and set on dst.
            if (_copierDelegate != null)
                _copierDelegate(src, dst);
            else
                SetValue(dst, GetValue(src));
        }


        /// <summary>
        /// Builds once per type: properties first, then fields, keeping those with
        /// EditableAttribute declared directly on them (inherited attributes are not searched),
        /// then sorts them by order.
        /// </summary>
        public static EditableProperty[] GetProperties(System.Type type)
        {
            EditableProperty[] test;
            if (properties_cache.TryGetValue(type, out test))
                return test;

            var props = type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            {
                for (int i = 0, size = props.Length; i < size; i++)
                {
                    var propAttr = props[i].GetCustomAttributes(typeof(EditableAttribute), false);
                    if (propAttr.Length == 0) continue;
                    var attrib = propAttr[0] as EditableAttribute;
                    helpSortList.Add(
                        new KeyValuePair<EditableAttribute, EditableProperty>(
                             attrib, new EditableProperty(props[i])));
                }   //props
            }

            var fields = type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            {
                for (int i = 0, size = fields.Length; i < size; i++)
                {
                    var propAttr = fields[i].GetCustomAttributes(typeof(EditableAttribute), false);
                    if (propAttr.Length == 0) continue;
                    var attrib = propAttr[0] as EditableAttribute;
                    helpSortList.Add(
                        new KeyValuePair<EditableAttribute, EditableProperty>(attrib,
                             new EditableProperty(fields[i])));
                }   //fields
            }

            helpSortList.Sort(s_compare);

            var result = new EditableProperty[helpSortList.Count];
            for (int i = 0, size = helpSortList.Count; i < size; i++)
                result[i] = helpSortList[i].Value;

            properties_cache.Add(type, result);
            helpSortList.Clear();
            return result;
        }



        /// <summary>
        /// Sets or replaces the entry, so later GetProperties calls return this array without using
        /// reflection.
        /// </summary>
        public static void AddProperties(Type type, EditableProperty[] properties)
        {
            if (!properties_cache.ContainsKey(type))
            {
                properties_cache.Add(type, properties);
            }
            else
            {
                properties_cache[type] = properties;
            }
        }

        /// <summary>
        /// Entries are rebuilt by reflection on the next GetProperties; arrays given through
        /// AddProperties are not rebuilt.
        /// </summary>
        public static void ClearPropertyCache()
        {
            properties_cache.Clear();
        }


        public void ReadByte(pure.refactor.serialize.IByteReader ba ,object target , System.Collections.Generic.List<string> stringPool)
        {
            
            // Enums are read as an int and converted, e.g. a read value of 2 gives the enum member
            // with value 2; WriteByte writes enums as an int to match.
            if (propertyType.IsEnum) {
                SetValue(target , Enum.ToObject(propertyType , ba.ReadInt()));
                return;
            }
            
            var  fieldReader = pure.refactor.serialize.ByteArrayTools.Get(propertyType);
            if (fieldReader != null) {
                var value            = fieldReader.ReadObject(ba , stringPool);
                this.SetValue(target , value);
                return;
            }
            
            // A nested type is found only if its members were cached earlier, by GetProperties or
            // AddProperties; each nested read logs an error before it runs.
            if ( properties_cache.TryGetValue(propertyType , out  var f)) {
                pure.utils.debug.GlobalLogger.Error($"read nested obj {target}.{this.propertyName} [{this.propertyType}]");
                // For a struct, obj is boxed, so the nested SetValue calls change that box, and
                // the box is then assigned to the target.
                var obj  = Activator.CreateInstance(propertyType);
                for (int i = 0; i < f.Length; i++) {
                    f[i].ReadByte(ba , obj , stringPool);
                }
                SetValue(target , obj);
                return;
            }

            throw new System.Exception($"{target}.{this.propertyName} [{this.propertyType}] has no reader");

        }



        /// <summary>
        /// Built on the first WriteByte; a type missing from it makes the lookup throw
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<System.Type, StreamWriter > stream_writer = null;

        
        
        /// <summary>
        /// In the value-type entries, a null from GetValue writes the type's default, e.g. a null
        /// int writes 0.
        /// </summary>
        private static void init_streamwriter() {
            if (stream_writer == null) {
                stream_writer = new Dictionary<Type, StreamWriter > {
                    { typeof(string), (p,o,b,l) => pure.refactor.serialize.ByteArrayTools.WriteString(b, p.GetValue(o)?.ToString(),l)},
                    { typeof(Vector2), (p,o,b,l) => pure.refactor.serialize.ByteArrayTools.WriteVec2(b, (Vector2)p.GetValue(o)) },
                    { typeof(Vector3), (p,o,b,l) => pure.refactor.serialize.ByteArrayTools.WriteVec3(b, (Vector3)p.GetValue(o))},
                    { typeof(Vector4), (p,o,b,l) => pure.refactor.serialize.ByteArrayTools.WriteVec4(b, (Vector4)p.GetValue(o))},
                    { typeof(Rect), (p,o,b,l) => pure.refactor.serialize.ByteArrayTools.WriteRect(b, (Rect)p.GetValue(o))},
                    { typeof(Color), (p,o,b,l) => pure.refactor.serialize.ByteArrayTools.WriteColor(b, (Color)p.GetValue(o))},

                    { typeof(string[]), (p,o,b,l) => pure.refactor.serialize.ByteArrayTools.WriteArray<string>(b, (string[])p.GetValue(o),l)},
                    { typeof(int[]), (p,o,b,l) => pure.refactor.serialize.ByteArrayTools.WriteArray<int>(b, (int[])p.GetValue(o),l)},

                    { typeof(int), (p,o,b,l) => b.WriteInt((int)(p.GetValue(o) ?? default(int)))},
                    { typeof(float), (p,o,b,l) => b.WriteFloat((float)(p.GetValue(o) ?? default(float)))},
                    { typeof(bool), (p,o,b,l) => b.WriteBool((bool)(p.GetValue(o) ?? default(bool)))},
                    { typeof(short), (p,o,b,l) => b.WriteShort((short)(p.GetValue(o) ?? default(short)))},
                    { typeof(byte), (p,o,b,l) => b.WriteByte((byte)(p.GetValue(o) ?? default(byte)))},
                    { typeof(uint), (p,o,b,l) => b.WriteUint((uint)(p.GetValue(o) ?? default(uint)))},
                    { typeof(long), (p,o,b,l) => b.WriteLong((long)(p.GetValue(o) ?? default(long)))},

                };
            }
        }
        
        public void WriteByte(pure.refactor.serialize.ByteArray ba , object target , pure.database.structure.ValuePool<string> stringPool ) {
            

            if (propertyType.IsEnum) {
                ba.WriteInt( (int) GetValue(target) );
                return;
            }
            init_streamwriter();
            
            stream_writer[propertyType](this , target , ba , stringPool);
        }

    }
}
