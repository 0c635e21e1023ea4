/*
 * Base class, exposed to Lua, that finds named children under an abstract render root and reads or
 * writes their UI components. Most accessors go through FindChild, which puts the path opened by
 * BeginGroup and closed by EndGroup in front of the child name, so lookups stay inside that group
 * until the matching EndGroup. Typed Get/Set helpers delegate to SetValue/GetValue or
 * SetValutAt/GetValueAt. Those fetch a value-field interface on the found child, or on its
 * descendants when includeChild is set, through internal_getcomponent. Listener methods choose an
 * interface from an event type code and attach or detach a LuaFunction. A missing child is logged
 * and gives null, a default value or no action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using XLua;
using pure.ui;
using pure.database.structure;
using pure.utils.color;
using pure.lua;
using game.mono;
using pure.utils.debug;
using pure.utils.memory;

namespace game.ui
{
    [LuaCallCSharp]
    public abstract class UIRendererBase
    {
        /// <summary>
        /// Shorthand for FindChild, so the current group prefix applies and a missing child is
        /// logged and yields null.
        /// </summary>
        [BlackList]
        public UnityEngine.Transform this[string pname]
        {
            get { return FindChild(pname); }
        }

        /// <summary>
        /// Scratch array shared by every instance for joining group names. It is regrown when a
        /// deeper group stack than its length is needed and is never shrunk.
        /// </summary>
        private static string[] h_group_name;
        /// <summary>
        /// Stack of open group names, innermost last.
        /// </summary>
        private List<string> _ui_groups = new List<string>();
        /// <summary>
        /// Cached "/"-join of _ui_groups that FindChild puts in front of child names; empty while
        /// no group is open.
        /// </summary>
        private string _root_prefix = string.Empty;

        /// <summary>
        /// Root that all lookups start from. Methods test it with Unity's implicit bool conversion,
        /// so a destroyed or unassigned root counts as missing.
        /// </summary>
        protected abstract Transform renderRoot { get; }

        public UnityEngine.Transform GetTransform()
        {
            return renderRoot;
        }

        /// <summary>
        /// Hidden from Lua by BlackList. Reads from renderRoot itself rather than a named child
        /// and, unlike GetUI, does not check renderRoot first.
        /// </summary>
        [BlackList]
        public T GetComponent<T>() where T : UnityEngine.Component
        {
            return renderRoot.GetComponent<T>();
        }

        /// <summary>
        /// Unity's default overload includes renderRoot itself and skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : UnityEngine.Component
        {
            return renderRoot.GetComponentsInChildren<T>();
        }

        /// <summary>
        /// Calls renderRoot.Find directly, so the group prefix is ignored and a missing child
        /// returns null without logging.
        /// </summary>
        public IUIElement GetUI(string pname)
        {
            if (renderRoot)
            {
                var t = renderRoot.Find(pname);
                return t ? t.GetComponent<IUIElement>() : null;
            }
            return null;
        }

        /// <summary>
        /// Goes through FindChild, so the group prefix applies and a missing path is logged before
        /// null is returned.
        /// </summary>
        public Component GetUI(string pname, System.Type type)
        {
            if (renderRoot)
            {
                var t = FindChild(pname);
                return t ? t.GetComponent(type) : null;
            }
            return null;
        }

        public T GetUI<T>(string name) where T : class
        {
            if (renderRoot)
            {
                var t = FindChild(name);
                return t ? t.GetComponent<T>() : null;
            }
            return null;
        }

        /// <summary>
        /// Maps a UIComponentType code to the interface to look for on the child and returns the
        /// first match that is also an IUIElement. For VALUE_CHANGE the plain IUIChangable, then
        /// the int and bool variants are tried in that order. Like the one-argument GetUI, this
        /// ignores the group prefix. An unknown code, or a child without the interface, yields
        /// null.
        /// </summary>
        public IUIElement GetUI(string name, int type)
        {
            if (renderRoot)
            {
                var t = renderRoot.Find(name);
                if (!t) return null;

                IUIElement cpt;

                if (type == (int)UIComponentType.CLICKABLE && tryget<IUIClickable>(t, out cpt))
                    return cpt;

                if (type == (int)UIComponentType.DRAGABLE && tryget<IUIDragable>(t, out cpt))
                    return cpt;

                if (type == (int)UIComponentType.DROPABLE && tryget<IUIDropable>(t, out cpt))
                    return cpt;

                if (type == (int)UIComponentType.DATA_LIST && tryget<IDataList>(t, out cpt))
                    return cpt;

                if (type == (int)UIComponentType.VALUE_CHANGE &&
                (tryget<IUIChangable>(t, out cpt) ||
                tryget<IUIChangable<int>>(t, out cpt) ||
                tryget<IUIChangable<bool>>(t, out cpt)
                ))
                    return cpt;
            }

            return null;
        }

        /// <summary>
        /// Checks only relative to renderRoot, ignores the group prefix and logs nothing when the
        /// path is absent.
        /// </summary>
        public bool Contains(string path)
        {
            return renderRoot && renderRoot.Find(path);
        }

        /// <summary>
        /// Succeeds only when the component found for T also implements IUIElement. The cast to
        /// object lets the is-test run on an unconstrained generic T.
        /// </summary>
        private static bool tryget<T>(Component o, out IUIElement c)
        {
            var t = o.GetComponent<T>() as object;
            if (t is IUIElement)
            {
                c = t as IUIElement;
                return true;
            }
            c = null;
            return false;
        }

        /// <summary>
        /// Recomputes _root_prefix after every push or pop. Only the first Count entries of the
        /// shared buffer are joined, so names left over from a deeper earlier stack are ignored.
        /// Example: groups ["Panel", "List"] give "Panel/List".
        /// </summary>
        private void rebuild_groups()
        {
            if (_ui_groups.Count == 0)
            {
                _root_prefix = string.Empty;
                return;
            }

            if (h_group_name == null || h_group_name.Length < _ui_groups.Count)
            {
                h_group_name = new string[_ui_groups.Count];
            }

            _ui_groups.CopyTo(h_group_name, 0);

            _root_prefix = string.Join("/", h_group_name, 0, _ui_groups.Count);
        }

        /// <summary>
        /// Pushes one path segment. Until the matching EndGroup, FindChild("Item") resolves to
        /// "&lt;prefix&gt;/Item", so Begin and End calls must be balanced.
        /// </summary>
        public void BeginGroup(string group)
        {
            _ui_groups.Add(group);
            rebuild_groups();
        }

        /// <summary>
        /// Pops the innermost group. With no group open it logs an error and leaves the prefix as
        /// it is.
        /// </summary>
        public void EndGroup()
        {
            if (_ui_groups.Count == 0)
            {
                GlobalLogger.Error(string.Format("{0} end group: group is mismatch", this));
                return;
            }
            _ui_groups.RemoveAt(_ui_groups.Count - 1);
            rebuild_groups();
        }

        /// <summary>
        /// Builds the lookup path from the group prefix and childName, then searches under
        /// renderRoot. An empty childName returns the group node when a group is open, or
        /// renderRoot when none is. The match is cast to RectTransform, so a plain Transform at
        /// that path becomes null and is logged as not found.
        /// </summary>
        public UnityEngine.RectTransform FindChild(string childName)
        {
            if (!renderRoot)
            {
                GlobalLogger.Error((string.Format("{0} has not renderer", this)));
                return null;
            }

            string path;

            // Example: prefix "Panel" with childName "Btn" gives "Panel/Btn"; an empty prefix with
            // "Btn" gives "Btn".
            if (!string.IsNullOrEmpty(_root_prefix))
            {
                if (string.IsNullOrEmpty(childName))
                {
                    path = _root_prefix;
                }
                else
                {
                    path = _root_prefix + "/" + childName;
                }
            }
            else
            {
                path = childName;
            }

            // A null or empty childName with no group open ends here and returns the root itself.
            if (string.IsNullOrEmpty(path)) return renderRoot as UnityEngine.RectTransform;

            var o = renderRoot.Find(path) as UnityEngine.RectTransform;

            if (!o)
            {
                GlobalLogger.Error((string.Format("[{0}] not found in {1}", path, this)));
            }
            return o;
        }

        /// <summary>
        /// Re-enables the Animator before playing because stop_animation disables it. A child
        /// without an Animator is skipped silently.
        /// </summary>
        private static void play_animation(UnityEngine.Component o, string anim)
        {
            var ani = o.GetComponent<Animator>();
            if (ani)
            {
                ani.enabled = true;
                ani.Play(anim);
            }
        }

        public void PlayAnimation(string o, string anim)
        {
            var transf = FindChild(o);
            if (transf) play_animation(transf, anim);
        }

        private static void stop_animation(UnityEngine.Component o)
        {
            var ani = o.GetComponent<Animator>();
            if (ani) ani.enabled = false;
        }

        public void StopAnimation(string o)
        {
            var transf = FindChild(o);
            if (transf) stop_animation(transf);
        }

        /// <summary>
        /// Returns the UITween_Dll on the child, or null when the child is missing. Play is only
        /// called when the component exists.
        /// </summary>
        public UITween_Dll PlayTween(string o)
        {
            var transf = FindChild(o);
            if (transf)
            {
                var tw = transf.GetComponent<UITween_Dll>();
                if (tw) tw.Play();
                return tw;
            }
            return null;
        }

        public void StopTween(string o)
        {
            var transf = FindChild(o);
            if (transf)
            {
                var tw = transf.GetComponent<UITween_Dll>();
                if (tw) tw.Stop();
            }
        }

        public void SetActive(string o, bool val)
        {
            var transf = FindChild(o);
            if (transf && transf.gameObject) GameObjectUtils.SetActive(transf.gameObject, val);
        }

        /// <summary>
        /// Reads activeSelf, the object's own flag, so a child under an inactive parent can still
        /// report true. A missing child reports false.
        /// </summary>
        public bool GetActive(string o)
        {
            var transf = FindChild(o);
            return transf && transf.gameObject.activeSelf;
        }

        protected void SetValue<T>(string o, T val)
        {
            SetValue<T>(o, val, false);
        }

        /// <summary>
        /// Looks for an IValueField&lt;T&gt; on the child, and on its descendants when includeChild
        /// is set. A missing child or component makes the call do nothing, though FindChild still
        /// logs a missing child.
        /// </summary>
        protected void SetValue<T>(string o, T val, bool includeChild)
        {
            var transf = FindChild(o);
            var com = internal_getcomponent<IValueField<T>>(transf, includeChild);
            if (com != null)
            {
                com.SetValue(val);
            }
        }

        protected T GetValue<T>(string o)
        {
            return GetValue<T>(o, false);
        }

        /// <summary>
        /// Returns default(T), such as 0, false or null, when no matching field exists, so a
        /// missing component cannot be told apart from a stored default.
        /// </summary>
        protected T GetValue<T>(string o, bool includeChild)
        {
            var transf = FindChild(o);
            var com = internal_getcomponent<IValueField<T>>(transf, includeChild);
            return com != null ? com.GetValue() : default(T);
        }

        /// <summary>
        /// Keyed variant on IValueField&lt;T0, T1&gt;. For example, key 2 with value "x" calls
        /// SetValue(2, "x") on the component.
        /// </summary>
        protected void SetValutAt<T0, T1>(string o, T0 key, T1 val, bool includeChild)
        {
            var transf = FindChild(o);
            var com = internal_getcomponent<IValueField<T0, T1>>(transf, includeChild);
            if (com != null)
            {
                com.SetValue(key, val);
            }
        }

        protected void SetValutAt<T1, T2>(string o, T1 key, T2 val)
        {
            SetValutAt<T1, T2>(o, key, val, false);
        }

        /// <summary>
        /// Returns default(T2) when the child or keyed field is missing.
        /// </summary>
        protected T2 GetValueAt<T1, T2>(string o, T1 key, bool includeChild)
        {
            var transf = FindChild(o);
            var com = internal_getcomponent<IValueField<T1, T2>>(transf, includeChild);
            return com != null ? com.GetValue(key) : default(T2);
        }

        protected T2 GetValueAt<T1, T2>(string o, T1 key)
        {
            return GetValueAt<T1, T2>(o, key, false);
        }

        public string GetColor(string o)
        {
            return GetColor(o, false);
        }

        /// <summary>
        /// Converts the read Color with ColorToString. When no field exists, the default Color is
        /// what gets converted.
        /// </summary>
        public string GetColor(string o, bool includeChild)
        {
            var c = GetValue<UnityEngine.Color>(o, includeChild);
            return c.ColorToString();
        }

        /// <summary>
        /// Parses the text with StringToColor before writing, so the accepted format is whatever
        /// that extension parses.
        /// </summary>
        public void SetColor(string o, string v, bool includeChild)
        {
            UnityEngine.Color c = v.StringToColor();
            SetColor(o, c, includeChild);
        }

        public void SetColor(string o, string v)
        {
            SetColor(o, v, false);
        }

        public void SetColor(string o, UnityEngine.Color v, bool includeChild)
        {
            SetValue<UnityEngine.Color>(o, v, includeChild);
        }

        public void SetColor(string o, UnityEngine.Color v)
        {
            SetColor(o, v, false);
        }

        public string GetString(string o)
        {
            return GetValue<string>(o);
        }

        public void SetString(string o, string v)
        {
            SetValue<string>(o, v);
        }

        public string GetString(string o, bool includeChild)
        {
            return GetValue<string>(o, includeChild);
        }

        public void SetString(string o, string v, bool includeChid)
        {
            SetValue<string>(o, v, includeChid);
        }

        public int GetInt(string o)
        {
            return GetValue<int>(o);
        }

        public void SetInt(string o, int v)
        {
            SetValue<int>(o, v);
        }

        public int GetInt(string o, bool includeChild)
        {
            return GetValue<int>(o, includeChild);
        }

        public void SetInt(string o, int v, bool includeChild)
        {
            SetValue<int>(o, v, includeChild);
        }

        public float GetFloat(string o)
        {
            return GetValue<float>(o);
        }

        public void SetFloat(string o, float v)
        {
            SetValue<float>(o, v);
        }

        public float GetFloat(string o, bool includeChild)
        {
            return GetValue<float>(o, includeChild);
        }

        public void SetFloat(string o, float v, bool includeChild)
        {
            SetValue<float>(o, v, includeChild);
        }

        public long GetLong(string o)
        {
            return GetValue<long>(o);
        }

        public void SetLong(string o, long v)
        {
            SetValue<long>(o, v);
        }

        public long GetLong(string o, bool includeChild)
        {
            return GetValue<long>(o, includeChild);
        }

        public void SetLong(string o, long v, bool includeChild)
        {
            SetValue<long>(o, v, includeChild);
        }

        public bool GetBool(string o)
        {
            return GetValue<bool>(o);
        }

        public void SetBool(string o, bool v)
        {
            SetValue<bool>(o, v);
        }

        public bool GetBool(string o, bool includeChild)
        {
            return GetValue<bool>(o, includeChild);
        }

        public void SetBool(string o, bool v, bool includeChild)
        {
            SetValue<bool>(o, v, includeChild);
        }

        public double GetDouble(string o)
        {
            return GetValue<double>(o);
        }

        public void SetDouble(string o, double v)
        {
            SetValue<double>(o, v);
        }

        public double GetDouble(string o, bool includeChild)
        {
            return GetValue<double>(o, includeChild);
        }

        public void SetDouble(string o, double v, bool includeChild)
        {
            SetValue<double>(o, v, includeChild);
        }

        /// <summary>
        /// Targets IValueField&lt;object&gt; exactly. A component that implements only a typed
        /// field such as IValueField&lt;string&gt; is not found here.
        /// </summary>
        public void SetObject(string o, object v)
        {
            SetValue<object>(o, v);
        }

        public void SetObject(string o, object v, bool includeChild)
        {
            SetValue<object>(o, v, includeChild);
        }

        public object GetObject(string o)
        {
            return GetValue<object>(o);
        }

        public object GetObject(string o, bool includeChild)
        {
            return GetValue<object>(o, includeChild);
        }

        /// <summary>
        /// Packs two Lua arguments into one LuaStruct, so a single IValueField of that struct type
        /// receives both values in one call. The child's own components are searched, never its
        /// descendants.
        /// </summary>
        public void SetStringDouble(string o, string arg0, double arg1)
        {
            var val = new LuaStruct<string, double> { value0 = arg0, value1 = arg1 };
            SetValue<LuaStruct<string, double>>(o, val);
        }

        public void SetStringFloat(string o, string arg0, float arg1)
        {
            var val = new LuaStruct<string, float> { value0 = arg0, value1 = arg1 };
            SetValue<LuaStruct<string, float>>(o, val);
        }

        public void SetIntFloat(string o, int arg0, float arg1)
        {
            var val = new LuaStruct<int, float> { value0 = arg0, value1 = arg1 };
            SetValue<LuaStruct<int, float>>(o, val);
        }

        public void SetLongLong(string o, long arg0, long arg1)
        {
            var val = new LuaStruct<long, long> { value0 = arg0, value1 = arg1 };
            SetValue<LuaStruct<long, long>>(o, val);
        }

        /// <summary>
        /// Same packing with three values. The target must implement IValueField of this exact
        /// three-part struct.
        /// </summary>
        public void SetIntDoubleFloat(string o, int arg0, double arg1, float arg2)
        {
            var val = new LuaStruct<int, double, float> { value0 = arg0, value1 = arg1, value2 = arg2 };
            SetValue<LuaStruct<int, double, float>>(o, val);
        }

        public void SetStringDoubleFloat(string o, string arg0, double arg1, float arg2)
        {
            var val = new LuaStruct<string, double, float> { value0 = arg0, value1 = arg1, value2 = arg2 };
            SetValue<LuaStruct<string, double, float>>(o, val);
        }

        /// <summary>
        /// Writes a string at an int index through IValueField&lt;int, string&gt;.
        /// </summary>
        public void SetStringAt(string o, int index, string val, bool includeChild)
        {
            SetValutAt<int, string>(o, index, val, includeChild);
        }

        public void SetStringAt(string o, int index, string val)
        {
            SetValutAt<int, string>(o, index, val);
        }

        public string GetStringAt(string o, int index, bool includeChild)
        {
            return GetValueAt<int, string>(o, index, includeChild);
        }

        public string GetStringAt(string o, int index)
        {
            return GetValueAt<int, string>(o, index);
        }

        public void SetBoolAt(string o, int index, bool val, bool includeChild)
        {
            SetValutAt<int, bool>(o, index, val, includeChild);
        }

        public void SetBoolAt(string o, int index, bool val)
        {
            SetValutAt<int, bool>(o, index, val);
        }

        public bool GetBoolAt(string o, int index, bool includeChild)
        {
            return GetValueAt<int, bool>(o, index, includeChild);
        }

        public bool GetBoolAt(string o, int index)
        {
            return GetValueAt<int, bool>(o, index);
        }

        public void SetFloatAt(string o, int index, float val, bool includeChild)
        {
            SetValutAt<int, float>(o, index, val, includeChild);
        }

        public void SetFloatAt(string o, int index, float val)
        {
            SetValutAt<int, float>(o, index, val);
        }

        public float GetFloatAt(string o, int index, bool includeChild)
        {
            return GetValueAt<int, float>(o, index, includeChild);
        }

        public float GetFloatAt(string o, int index)
        {
            return GetValueAt<int, float>(o, index);
        }

        public void SetIntAt(string o, int index, int val, bool includeChild)
        {
            SetValutAt<int, int>(o, index, val, includeChild);
        }

        public void SetIntAt(string o, int index, int val)
        {
            SetValutAt<int, int>(o, index, val);
        }

        public int GetIntAt(string o, int index, bool includeChild)
        {
            return GetValueAt<int, int>(o, index, includeChild);
        }

        public int GetIntAt(string o, int index)
        {
            return GetValueAt<int, int>(o, index);
        }

        /// <summary>
        /// Parses the color text first, then writes it at the index through IValueField&lt;int,
        /// Color&gt;.
        /// </summary>
        public void SetColorAt(string o, int index, string val, bool includeChild)
        {
            UnityEngine.Color c = val.StringToColor();
            SetValutAt<int, UnityEngine.Color>(o, index, c, includeChild);
        }

        public void SetColorAt(string o, int index, string val)
        {
            SetColorAt(o, index, val, false);
        }

        /// <summary>
        /// Reads the indexed Color and converts it back to text. A missing field yields the default
        /// Color's text.
        /// </summary>
        public string GetColorAt(string o, int index, bool includeChild)
        {
            var c = GetValueAt<int, UnityEngine.Color>(o, index, includeChild);
            return c.ColorToString();
        }

        public string GetColorAt(string o, int index)
        {
            return GetColorAt(o, index, false);
        }

        /// <summary>
        /// Hidden from Lua. Lua callers use the LuaTable overload, which converts the table first.
        /// </summary>
        [BlackList]
        public void SetList(string comp, IList<object> val, bool includeChild)
        {
            var transf = FindChild(comp);
            var pane = internal_getcomponent<IDataList>(transf, includeChild);
            if (pane != null)
            {
                pane.SetList(val);
            }
        }

        public void SetList(string comp, LuaTable tb, bool includeChild)
        {
            // A null table is swapped for the shared empty buffer, so the pane receives an empty
            // list instead of null. Otherwise the table is cast to an object array.
            SetList(comp, tb == null ? ZeroBuffer<object>.Buffer : tb.Cast<object[]>(), includeChild);
        }

        public IDataPane SetPaneFactory(string comp, LuaTable factory)
        {
            return SetPaneFactory(comp, factory, false);
        }

        /// <summary>
        /// Wraps the Lua table in a GridFactory_Lua and installs it on the pane. Returns the pane,
        /// or logs and returns null when the child has no IDataPane.
        /// </summary>
        public IDataPane SetPaneFactory(string comp, LuaTable factory, bool includeChild)
        {
            var transf = FindChild(comp);
            var pane = internal_getcomponent<IDataPane>(transf, includeChild);
            if (pane != null)
            {
                pane.SetFactory(new GridFactory_Lua(factory));
            }
            else
            {
                GlobalLogger.Error(string.Format("{0} is not IDataPane", comp));
            }
            return pane;
        }

        public IRangeField<float> SetFloatRange(string comp, float min, float max)
        {
            return SetFloatRange(comp, min, max, false);
        }

        /// <summary>
        /// Sets the bounds on an IRangeField&lt;float&gt; and returns that field. Without one, it
        /// logs and returns null.
        /// </summary>
        public IRangeField<float> SetFloatRange(string comp, float min, float max, bool includeChild)
        {
            var transf = FindChild(comp);
            var com = internal_getcomponent<IRangeField<float>>(transf, includeChild);
            if (com != null)
            {
                com.SetRange(min, max);
            }
            else
            {
                GlobalLogger.Error(string.Format("{0} is not IDataPane", comp));
            }
            return com;
        }

        /// <summary>
        /// Searches the child itself only, never its descendants. When no range field exists, both
        /// outputs are set to -1 and an error is logged.
        /// </summary>
        public void GetFloatRange(string comp, out float min, out float max)
        {
            var transf = FindChild(comp);
            var com = internal_getcomponent<IRangeField<float>>(transf, false);
            if (com != null)
            {
                com.GetRange(out min, out max);
            }
            else
            {
                min = max = -1;
                GlobalLogger.Error(string.Format("{0} is not IDataPane", comp));
            }
        }

        public enum LayerPolicy
        {
            Top = 0,
            Buttom = 1
        }

        /// <summary>
        /// Returns null without trying any interface when the child is missing. Otherwise it
        /// returns the component that took the listener, or null if no interface matching the event
        /// code is found there.
        /// </summary>
        public IUIElement AddListener(string name, int eventType, LuaFunction call)
        {
            var transf = FindChild(name);
            if (!transf) return null;
            return internal_add_listener(transf, eventType, call, false);
        }

        public IUIElement AddListener(string name, int eventType, LuaFunction call, bool includeChild)
        {
            var transf = FindChild(name);
            if (!transf) return null;
            return internal_add_listener(transf, eventType, call, includeChild);
        }

        public IUIElement RemoveListener(string name, int eventType, LuaFunction call)
        {
            var transf = FindChild(name);
            if (!transf) return null;
            return internal_remove_listener(transf, eventType, call, false);
        }

        public IUIElement RemoveListener(string name, int eventType, LuaFunction call, bool includeChild)
        {
            var transf = FindChild(name);
            if (!transf) return null;
            return internal_remove_listener(transf, eventType, call, includeChild);
        }

        /// <summary>
        /// Unlike the event-code overloads, this attaches to whatever ILuaEvent the child has,
        /// without choosing an interface by event code.
        /// </summary>
        public IUIElement AddListener(string name, LuaFunction call)
        {
            return AddListener(name, call, false);
        }

        /// <summary>
        /// The ILuaEvent is returned cast to IUIElement. A component that is an ILuaEvent but not
        /// an IUIElement still gets the listener, yet the method returns null.
        /// </summary>
        public IUIElement AddListener(string name, LuaFunction call, bool includeChild)
        {
            var transf = FindChild(name);
            var c = internal_getcomponent<ILuaEvent>(transf, includeChild);
            if (c != null) c.AddListener(call);
            return c as IUIElement;
        }

        public IUIElement RemoveListener(string name, LuaFunction call)
        {
            return RemoveListener(name, call, false);
        }

        public IUIElement RemoveListener(string name, LuaFunction call, bool includeChild)
        {
            var transf = FindChild(name);
            var c = internal_getcomponent<ILuaEvent>(transf, includeChild);
            if (c != null) c.RemoveListener(call);
            return c as IUIElement;
        }

        /// <summary>
        /// Tries the interfaces for the event code in a fixed order and returns the first found
        /// component that is also an IUIElement. For example, CLICK tries IUIClickable, then
        /// IUIClickable&lt;string&gt;. Each found component gets the listener before the IUIElement
        /// check, so a non-IUIElement match is still attached and the search moves on. Unrecognized
        /// codes return null.
        /// </summary>
        private static IUIElement internal_add_listener(Transform o, int eventType, LuaFunction call, bool includeChild)
        {
            IUIElement outcom;
            if (eventType == (int)UIEventType.CLICK)
            {
                if (internal_add_lualistener<IUIClickable>(o, call, includeChild, out outcom)) return outcom;
                if (internal_add_lualistener<IUIClickable<string>>(o, call, includeChild, out outcom)) return outcom;
            }
            if (eventType == (int)UIEventType.VALUE_CHANGED)
            {
                if (internal_add_lualistener<IUIChangable<int>>(o, call, includeChild, out outcom)) return outcom;
                if (internal_add_lualistener<IUIChangable<bool>>(o, call, includeChild, out outcom)) return outcom;
                if (internal_add_lualistener<IUIChangable>(o, call, includeChild, out outcom)) return outcom;
            }
            if (eventType == (int)UIEventType.DRAG)
            {
                if (internal_add_lualistener<IUIDragable>(o, call, includeChild, out outcom)) return outcom;
            }
            if (eventType == (int)UIEventType.DROP)
            {
                if (internal_add_lualistener<IUIDropable>(o, call, includeChild, out outcom)) return outcom;
            }
            if (eventType == (int)UIEventType.DATA_LIST_ITEM)
            {
                if (internal_add_lualistener<IDataList>(o, call, includeChild, out outcom)) return outcom;
            }
            if (eventType == (int)UIEventType.COMPLETE_EVENT)
            {
                if (internal_add_lualistener<IUIComplete>(o, call, includeChild, out outcom)) return outcom;
            }
            return null;
        }

        /// <summary>
        /// Uses the same interface order as internal_add_listener, so removal lands on the
        /// component that adding chose, provided the components have not changed since.
        /// </summary>
        private static IUIElement internal_remove_listener(Transform o, int eventType, LuaFunction call, bool includeChild)
        {
            IUIElement outcom;
            if (eventType == (int)UIEventType.CLICK)
            {
                if (internal_remove_lualistener<IUIClickable>(o, call, includeChild, out outcom)) return outcom;
                if (internal_remove_lualistener<IUIClickable<string>>(o, call, includeChild, out outcom)) return outcom;
            }
            if (eventType == (int)UIEventType.VALUE_CHANGED)
            {
                if (internal_remove_lualistener<IUIChangable<int>>(o, call, includeChild, out outcom)) return outcom;
                if (internal_remove_lualistener<IUIChangable<bool>>(o, call, includeChild, out outcom)) return outcom;
                if (internal_remove_lualistener<IUIChangable>(o, call, includeChild, out outcom)) return outcom;
            }
            if (eventType == (int)UIEventType.DRAG)
            {
                if (internal_remove_lualistener<IUIDragable>(o, call, includeChild, out outcom)) return outcom;
            }
            if (eventType == (int)UIEventType.DROP)
            {
                if (internal_remove_lualistener<IUIDropable>(o, call, includeChild, out outcom)) return outcom;
            }
            if (eventType == (int)UIEventType.DATA_LIST_ITEM)
            {
                if (internal_remove_lualistener<IDataList>(o, call, includeChild, out outcom)) return outcom;
            }
            if (eventType == (int)UIEventType.COMPLETE_EVENT)
            {
                if (internal_remove_lualistener<IUIComplete>(o, call, includeChild, out outcom)) return outcom;
            }
            return null;
        }

        /// <summary>
        /// Adds the listener to any component found for T, then reports success only if that
        /// component is also an IUIElement.
        /// </summary>
        private static bool internal_add_lualistener<T>(Transform o, LuaFunction call, bool includeChild, out IUIElement t) where T : class, ILuaEvent
        {
            var com = internal_getcomponent<T>(o, includeChild);
            if (com != null) com.AddListener(call);
            t = com as IUIElement;
            return t != null;
        }

        /// <summary>
        /// Removal counterpart of internal_add_lualistener, with the same success rule.
        /// </summary>
        private static bool internal_remove_lualistener<T>(Transform o, LuaFunction call, bool includeChild, out IUIElement t) where T : class, ILuaEvent
        {
            var com = internal_getcomponent<T>(o, includeChild);
            if (com != null) com.RemoveListener(call);
            t = com as IUIElement;
            return t != null;
        }

        /// <summary>
        /// Shared lookup behind the typed accessors. A missing or destroyed transform yields
        /// default(T). The transform's own component wins, and descendants are searched only when
        /// none is found there and includeChild is true.
        /// </summary>
        internal static T internal_getcomponent<T>(Transform t, bool includeChild) where T : class
        {
            if (!t) return default(T);
            var com = t.GetComponent<T>();
            if (com == null && includeChild) com = t.GetComponentInChildren<T>();
            return com;
        }
    }
}
