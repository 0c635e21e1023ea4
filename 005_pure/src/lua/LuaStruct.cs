/*
 * Plain generic pairs and triples of public fields for passing grouped values.
 */
namespace pure.lua
{
    public struct LuaStruct<T, T1>
    {
        public T value0;
        public T1 value1;
    }

    public struct LuaStruct<T0, T1, T2>
    {
        public T0 value0;
        public T1 value1;
        public T2 value2;
    }
}
