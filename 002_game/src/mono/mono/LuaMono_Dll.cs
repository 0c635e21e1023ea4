/*
 * Forwards Unity lifecycle events and named calls to a Lua table. Each event name is looked up in
 * the serialized actions, and a match calls the same-named function of the script loaded by
 * luaName. That function receives the table as self, then this component, then the action's
 * configured arguments. The script is looked up lazily on the first call after LuaManager has
 * initialized, and events raised before that are dropped.
 */
using System;
using pure.lua;
using UnityEngine;
using XLua;
using pure.refactor.attributes;


namespace game.mono.mono
{
    public abstract class LuaMono_Dll:MonoBehaviour
    {

        /// <summary>
        /// One inspector-configured argument. type selects which of the four value fields is
        /// passed, and the other fields are ignored.
        /// </summary>
        [Serializable]
        public class LuaArgument
        {
            public ArgumentType type = ArgumentType.String;
                    
            public string strVal;
            public double numVal;
            public GameObject goVal; 
            public Component compVal;

            /// <summary>
            /// Boxes the selected field for calls with two or more arguments; a number is passed as
            /// a double. An undefined type throws.
            /// </summary>
            internal object value
            {
                get
                {
                    switch (type)
                    {
                        case ArgumentType.String:
                            return strVal;
                        case ArgumentType.Number:
                            return numVal;
                        case ArgumentType.GameObject:
                            return goVal;
                        case ArgumentType.Component:
                            return compVal;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            /// <summary>
            /// Path for exactly one argument: the selected field is passed as a typed argument
            /// after self and mono.
            /// </summary>
            internal void do_call(LuaTable self , LuaMono_Dll mono,LuaFunction func)
            {
                switch (type)
                {
                    case ArgumentType.String:
                        func.Action(self,mono,strVal);
                        break;
                    case ArgumentType.Number:
                        func.Action(self,mono,numVal);
                            break;
                    case ArgumentType.GameObject:
                        func.Action(self,mono,goVal);
                        break;
                    case ArgumentType.Component:
                        func.Action(self,mono,compVal);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
                
        public enum ArgumentType
        {
            String,
            Number,
            GameObject,
            Component
        }

        [Serializable]
        public class LuaAction
        {
            /// <summary>
            /// Serves both as the event name matched by Call and as the Lua function name looked up
            /// in the table.
            /// </summary>
            public string name;
            public LuaArgument[] arguments;

            internal void Call(LuaTable self , LuaMono_Dll mono,LuaTable tb)
            {
                LuaFunction func;
                // A function missing from the table is skipped silently.
                if(!tb.TryGet(name,out func))return;
                // Calls with zero or one argument use direct calls. Two or more arguments are
                // gathered in declaration order into an object array that is handed over after
                // self and mono.
                switch (arguments.Length)
                {
                    case 0:
                        func.Action(self , mono);
                        break;
                    case 1:
                        arguments[0].do_call(self , mono , func);
                        break;
                    default:
                        // For example, a String argument "a" and a Number argument 2 give { "a",
                        // 2.0 }.
                        var mtp = new object[arguments.Length];
                        for (int i = 0; i < mtp.Length; i++)
                        {
                            mtp[i] = arguments[i].value;
                        }
                        func.Action(self,mono,mtp);
                        break;
                }
            }
        }
        
        public LuaAction[] actions = new LuaAction[0];
        
        [Asset("lua")] public string luaName;

        private LuaTable _lua;

        private bool _inited;
        
        /// <summary>
        /// The lookup is tried once. If luaName is not found, _lua stays null, _inited stays true,
        /// and every later Call returns without retrying.
        /// </summary>
        private void ensure_lua()
        {
            if (!_inited && LuaManager.inited)
            {
                LuaManager.TryGet(luaName, out _lua);
                _inited = true;
            }
        }
        
        
        #region 对象生命周期；

        protected void Start()
        {
            Call("start");
        }


        /// <summary>
        /// Unity runs Awake before OnEnable and Start, so "awake" is dispatched first. If
        /// LuaManager is not yet initialized then, that event is dropped, but later events can
        /// still load the script.
        /// </summary>
        protected void Awake()
        {
            Call("awake");
        }

        protected void OnEnable()
        {
            Call("onEnable");
        }

        protected void OnDisable()
        {
            Call("onDisable");
        }

        protected void OnDestroy()
        {
            Call("onDestroy");
        }

        #endregion

        /// <summary>
        /// Names that match no action do nothing, and only the first action with a given name runs.
        /// </summary>
        public void Call(string func)
        {
            ensure_lua();
            if (_lua == null)return;
            LuaAction act;
            if (try_get(func, out act))
            {
                act.Call(_lua , this , _lua);
            }
        }

        private bool try_get(string func, out LuaAction act)
        {
            // A linear search in which duplicates after the first match are never reached.
            foreach (var action in actions)
            {
                if (action.name == func)
                {
                    act = action;
                    return true;
                }
            }

            act = null;
            return false;
        }
    }
}
