/*
 * Lets Lua scripts call the static methods of pure.record.RecordManager through xLua. __Register
 * binds each Lua-visible name in the class table to a private wrapper. Each wrapper reads its
 * arguments from fixed Lua stack positions, starting at 1, and calls the matching RecordManager
 * method. It then pushes any results and returns how many it pushed. Every wrapper catches C#
 * exceptions and turns them into Lua errors, so a failure in RecordManager reaches the calling
 * script as an error rather than crashing out of the native callback.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;

    public class purerecordRecordManagerWrap
    {
        public static void __Register(System.IntPtr L)
        {
            // The translator for this Lua state is needed by the End* registration calls and must
            // come from the same state L that the tables are built in.
            ObjectTranslator translator = (XLua.ObjectTranslator) ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(pure.record.RecordManager);
            // Object registration gets zero methods, getters, setters and new-index entries, and
            // the End call gets nulls to match. RecordManager is reached only through static
            // members, so instances get no members.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0,-1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // __CreateInstance is the class's constructor handler, so calling the class table from
            // Lua fails with an error instead of creating an object.
            Utils.BeginClassRegister(type, L, __CreateInstance, 16, 0, 0);
            // Each string is the exact key Lua scripts look up, so renaming one breaks callers.
            // This includes "AccountExsit", which keeps its spelling from the C# method.
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SetAccount", SetAccount);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "WriteAccount", WriteAccount);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadAccount", ReadAccount);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "AccountExsit", AccountExsit);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "LoadAccount", LoadAccount);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "WriteRecord", WriteRecord);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadRecord", ReadRecord);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "DeleteRecord", DeleteRecord);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "CopyRecord", CopyRecord);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "RecordExist", RecordExist);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "WriteScene", WriteScene);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ReadScene", ReadScene);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "DeleteScene", DeleteScene);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "SceneExist", SceneExist);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "Quit", Quit);
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Takes one 64-bit integer at stack position 1 and returns one boolean to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int AccountExsit(System.IntPtr L)
        {
    	    try {
    		    
    		    long _id = LuaAPI.lua_toint64(L, 1);
    		    
    			
    			
                var gen_ret = pure.record.RecordManager.AccountExsit(_id);
                LuaAPI.lua_pushboolean(L, gen_ret);
                    
    		    return 1;
    		} catch(System.Exception gen_e) {
    			// The Lua error text is "c# exception:" followed by the exception's ToString(), so
    			// the script sees the C# type, message and stack trace.
    			return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
    		}
        }
        
        /// <summary>
        /// Takes three 64-bit integers in the order aid, id, toId and passes them unchanged.
        /// Swapping the Lua arguments swaps what RecordManager receives.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int CopyRecord(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    long _id = LuaAPI.lua_toint64(L, 2);
    		    long _toId = LuaAPI.lua_toint64(L, 3);
    		    
    			
    			
                pure.record.RecordManager.CopyRecord(_aid, _id, _toId);
                
                
                
                // Returning 0 tells Lua this call yields no values.
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Takes two 64-bit integers, aid then id, and returns nothing to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int DeleteRecord(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    long _id = LuaAPI.lua_toint64(L, 2);
    		    
    			
    			
                pure.record.RecordManager.DeleteRecord(_aid, _id);
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Takes aid, id and sceneId as 64-bit integers at positions 1 to 3 and returns nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int DeleteScene(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    long _id = LuaAPI.lua_toint64(L, 2);
    		    long _sceneId = LuaAPI.lua_toint64(L, 3);
    		    
    			
    			
                pure.record.RecordManager.DeleteScene(_aid, _id, _sceneId);
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// The only wrapper that needs the translator inside the call, because argument 3 must be
        /// turned into a LuaFunction object and not read as a plain value.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int LoadAccount(System.IntPtr L)
        {
    	    try {
                
    		    var translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    // lua_toboolean follows Lua truthiness, so nil or a missing argument gives false
    		    // and any other non-false value gives true.
    		    bool _needDecrypt = LuaAPI.lua_toboolean(L, 2);
    		    // The Lua callback is wrapped and handed to RecordManager as is. When or whether
    		    // it is invoked is decided by RecordManager.LoadAccount.
    		    LuaFunction _callback = (LuaFunction)translator.GetObject(L, 3, typeof(LuaFunction));
    		    
    			
    			
                pure.record.RecordManager.LoadAccount(_aid, _needDecrypt, _callback);
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Takes no arguments, so any values passed from Lua are ignored.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int Quit(System.IntPtr L)
        {
    	    try {
                
    			
    			
                pure.record.RecordManager.Quit(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Raises a Lua error on every call, because RecordManager is used only statically.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L)
        {
            return LuaAPI.luaL_error(L, "pure.record.RecordManager does not have a constructor!");
        }
        
        /// <summary>
        /// Returns two values to Lua, the string from ReadAccount and the size it wrote to its out
        /// parameter. A script reads them as local s, n = RecordManager.ReadAccount(aid).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int ReadAccount(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    
    			int _dataSize;
    			
                // _dataSize is declared without a value and is filled only through the out
                // parameter before it is pushed.
                var gen_ret = pure.record.RecordManager.ReadAccount(_aid, out _dataSize);
                LuaAPI.lua_pushstring(L, gen_ret);
                LuaAPI.xlua_pushinteger(L, _dataSize);
                    
    		    // The count 2 must match the two pushes above. Otherwise Lua would receive the
    		    // wrong number of results.
    		    return 2;
    		} catch(System.Exception gen_e) {
    			return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
    		}
        }
        
        /// <summary>
        /// Same two-result shape as ReadAccount, with the record id as a second integer argument.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int ReadRecord(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    long _id = LuaAPI.lua_toint64(L, 2);
    		    
    			int _dataSize;
    			
                var gen_ret = pure.record.RecordManager.ReadRecord(_aid, _id, out _dataSize);
                LuaAPI.lua_pushstring(L, gen_ret);
                LuaAPI.xlua_pushinteger(L, _dataSize);
                    
    		    return 2;
    		} catch(System.Exception gen_e) {
    			return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
    		}
        }
        
        /// <summary>
        /// Same two-result shape, keyed by aid, id and sceneId at positions 1 to 3.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int ReadScene(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    long _id = LuaAPI.lua_toint64(L, 2);
    		    long _sceneId = LuaAPI.lua_toint64(L, 3);
    		    
    			int _dataSize;
    			
                var gen_ret = pure.record.RecordManager.ReadScene(_aid, _id, _sceneId, out _dataSize);
                LuaAPI.lua_pushstring(L, gen_ret);
                LuaAPI.xlua_pushinteger(L, _dataSize);
                    
    		    return 2;
    		} catch(System.Exception gen_e) {
    			return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
    		}
        }
        
        /// <summary>
        /// Takes aid and id and returns one boolean.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int RecordExist(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    long _id = LuaAPI.lua_toint64(L, 2);
    		    
    			
    			
                var gen_ret = pure.record.RecordManager.RecordExist(_aid, _id);
                LuaAPI.lua_pushboolean(L, gen_ret);
                    
    		    return 1;
    		} catch(System.Exception gen_e) {
    			return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
    		}
        }
        
        /// <summary>
        /// Takes aid, id and sceneId and returns one boolean.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int SceneExist(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    long _id = LuaAPI.lua_toint64(L, 2);
    		    long _sceneId = LuaAPI.lua_toint64(L, 3);
    		    
    			
    			
                var gen_ret = pure.record.RecordManager.SceneExist(_aid, _id, _sceneId);
                LuaAPI.lua_pushboolean(L, gen_ret);
                    
    		    return 1;
    		} catch(System.Exception gen_e) {
    			return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
    		}
        }
        
        /// <summary>
        /// Takes one 64-bit integer and returns nothing. What state this sets lies inside
        /// RecordManager.SetAccount.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int SetAccount(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    
    			
    			
                pure.record.RecordManager.SetAccount(_aid);
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        /// <summary>
        /// Reads the data as a byte array from position 2 and its size as a separate integer from
        /// position 3. The two are not compared here, and RecordManager receives both as given.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int WriteAccount(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    byte[] _data = LuaAPI.lua_tobytes(L, 2);
    		    int _dataSize = LuaAPI.xlua_tointeger(L, 3);
    		    
    			
    			
                pure.record.RecordManager.WriteAccount(_aid, _data, _dataSize);
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Argument order is aid, id, data, size, so the data moves to position 3 and the size to
        /// position 4.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int WriteRecord(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    long _id = LuaAPI.lua_toint64(L, 2);
    		    byte[] _data = LuaAPI.lua_tobytes(L, 3);
    		    int _dataSize = LuaAPI.xlua_tointeger(L, 4);
    		    
    			
    			
                pure.record.RecordManager.WriteRecord(_aid, _id, _data, _dataSize);
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Uses five arguments, the three integer keys followed by the data bytes and size. This is
        /// the widest signature in the wrapper.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int WriteScene(System.IntPtr L)
        {
    	    try {
    		    
    		    long _aid = LuaAPI.lua_toint64(L, 1);
    		    long _id = LuaAPI.lua_toint64(L, 2);
    		    long _sceneId = LuaAPI.lua_toint64(L, 3);
    		    byte[] _data = LuaAPI.lua_tobytes(L, 4);
    		    int _dataSize = LuaAPI.xlua_tointeger(L, 5);
    		    
    			
    			
                // A failure inside WriteScene is caught below and reported to Lua with the same
                // "c# exception:" prefix as the other wrappers.
                pure.record.RecordManager.WriteScene(_aid, _id, _sceneId, _data, _dataSize);
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
    }
}
