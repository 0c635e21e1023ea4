/*
 * Holds the runners whose Enter is called, in array order, by LuaManager.Start after Main has run;
 * only LuaManager can read the array.
 */
namespace pure.lua
{
	public static partial class LuaManager
	{
		public static ILuaRunner[] runners
		{
			private get;set;
		} = pure.database.structure.ZeroBuffer<ILuaRunner>.Buffer;
	}
}
