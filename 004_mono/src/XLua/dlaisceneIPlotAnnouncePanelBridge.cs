/*
 * Bridges a Lua table to the dl.ai.scene.IPlotAnnouncePanel interface by forwarding getPanel, show
 * and hide to the table's same-named functions, each called with the table as self. Each call
 * holds luaEnv.luaEnvLock, pushes the error handler, fetches the function, and resets the stack to
 * its entry height afterwards. A name whose entry is not a function is stored in _errorFunc, so
 * later calls return default without entering Lua. DisposeSelf hands that list back to its pool.
 */
using XLua;
using System.Collections.Generic;

namespace XLua
{
	namespace CSObjectWrap
	{
		using LuaDLL = XLua.LuaDLL.Lua;

		public class dlaisceneIPlotAnnouncePanelBridge : LuaBase, dl.ai.scene.IPlotAnnouncePanel
		{
			/// <summary>
			/// Names found not to be functions; null until the first miss, then taken from
			/// ListPool.
			/// </summary>
			List<string> _errorFunc;
			public static LuaBase __Create(int reference, LuaEnv luaenv)
			{
				return new dlaisceneIPlotAnnouncePanelBridge(reference, luaenv);
			}
			
			public dlaisceneIPlotAnnouncePanelBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
			{
			}
            
			/// <summary>
			/// Calls getPanel(self) and reads the single result at errorFunc + 1 as a string with
			/// lua_tostring.
			/// </summary>
			string dl.ai.scene.IPlotAnnouncePanel.getPanel()
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("getPanel"))
					{
						return default(string);
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);

					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "getPanel");
					if (LuaDLL.xlua_pgettable(L, -2) != 0)
					{
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					    
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("getPanel");
						return default(string);   
					}
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					// One argument, the table as self, with one result requested.
					if (LuaDLL.lua_pcall(L, 1, 1, errorFunc) != 0)
					{
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					string __gen_ret = LuaDLL.lua_tostring(L, errorFunc + 1);
					LuaDLL.lua_settop(L, errorFunc - 1);
					return __gen_ret;
				}
			}
			
			/// <summary>
			/// Calls show(self, str) with no result. The string is pushed with lua_pushstring after
			/// the table.
			/// </summary>
			void dl.ai.scene.IPlotAnnouncePanel.show(string str)
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("show"))
					{
						return;
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);

					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "show");
					if (LuaDLL.xlua_pgettable(L, -2) != 0)
					{
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					    
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("show");
						return ;  
					}
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					LuaDLL.lua_pushstring(L, str);
					    
					if (LuaDLL.lua_pcall(L, 2, 0, errorFunc) != 0)
					{
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					LuaDLL.lua_settop(L, errorFunc - 1);
				}
			}
			
			/// <summary>
			/// Calls hide(self) with only the table as argument.
			/// </summary>
			void dl.ai.scene.IPlotAnnouncePanel.hide()
			{
				lock (luaEnv.luaEnvLock)
				{

					if (_errorFunc != null && _errorFunc.Contains("hide"))
					{
						return;
					}
					var L = luaEnv.L;
				    var errorFunc = LuaDLL.load_error_func(L, luaEnv.errorFuncRef);

					LuaDLL.lua_getref(L, luaReference);
					LuaDLL.xlua_pushasciistring(L, "hide");
					
					if (LuaDLL.xlua_pgettable(L, -2) != 0) {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					
					if (!LuaDLL.lua_isfunction(L, -1))
					{
						LuaDLL.lua_settop(L, errorFunc - 1);
			 		   			if (_errorFunc == null)
								{
									_errorFunc = pure.utils.memory.ListPool<string>.Get();
								}
								_errorFunc.Add("hide");
						return ;   
					}
					
					LuaDLL.lua_pushvalue(L, -2);
					LuaDLL.lua_remove(L, -3);
					
					if (LuaDLL.lua_pcall(L, 1, 0, errorFunc) != 0)
				    {
						luaEnv.ThrowExceptionFromError(errorFunc - 1);
					}
					LuaDLL.lua_settop(L, errorFunc - 1);
				}
			}
			
			/// <summary>
			/// Releases the pooled list and nulls the field so it is not used after release.
			/// </summary>
			protected override void DisposeSelf()
			{
		 		   if (_errorFunc != null)
					{
						pure.utils.memory.ListPool<string>.Release(_errorFunc);
					}
					_errorFunc = null;
			}
		}
	}
}
