/*
 * Lets Lua functions be attached to clickable children of a list item. Set resolves a child path
 * under the item, with empty and "self" both mapped to an empty path, finds the clickable there,
 * and keeps one entry per path holding the clickable, its component name and the function. A click
 * reports a component name, and on_click calls the first entry with that name. ClosureClick
 * forwards the function to the item's itemAction, while ClosureClickType<T> calls it directly with
 * the click value. Dispose detaches the listeners and drops the list.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using pure;
using pure.ui;
using pure.utils.memory;
using pure.utils;
using Object = UnityEngine.Object;
using pure.utils.debug;
using pure.utils.input;
using pure.utils.task;
using pure.utils.events.simple;
using XLua;

namespace game.ui 
{
    internal class ClosureClick : IDisposable
    {
        internal ClosureClick(ISelectableItem item) 
        {
            this._item = item;
        }
        
        internal void Set(string path, object arg)
        {
            if(string.IsNullOrEmpty(path)) path = string.Empty;
            if(path == "self") path = string.Empty;
            // The cast needs the item to be a UIRendererBase; any other ISelectableItem throws
            // here.
            var clickObj = ((UIRendererBase)this._item).FindChild(path);
            var clickable = clickObj ? clickObj.GetComponent<IUIClickable>() : null;
            if(clickable == null)
            {
                GlobalLogger.Error(string.Format("{0} has no clickable element {1}", this._item, path));
                return;
            }
            
            // Anything that is not a LuaFunction becomes null, which for a path already bound
            // means unbind.
            var newOne = arg as LuaFunction;
            for(int i = 0; i < this._list.Count; i++)
            {
                var item = this._list[i];
                // Rebinding an existing path replaces its callback; passing a non-function removes
                // it. Its listener is detached in that case.
                if(item.path != path) continue;
                if(newOne == null)
                {
                    if(item.behavior != null) item.behavior.RemoveListener(on_click);
                    this._list.RemoveAt(i);
                    return;
                }
                item.call = newOne;
                return;
            }
            clickable.AddListener(on_click);
            this._list.Add(new closure(path, clickable, newOne));
        }

        /// <summary>
        /// The name is captured at bind time because clicks identify their element by name; the
        /// clickable must be a Component or the cast throws.
        /// </summary>
        class closure
        {
            public closure(string n, IUIClickable c, LuaFunction func) 
            {
                this.path = n;
                this.behavior = c;
                this.call = func;
                this.name = ((Component)c).name;
            }
            internal readonly string path;
            internal readonly string name;
            internal readonly IUIClickable behavior;   
            internal LuaFunction call;
        }
        
        private readonly ISelectableItem _item;
        
        /// <summary>
        /// Bound entries in bind order; set to null by disposal.
        /// </summary>
        private RecycleList<closure> _list = new RecycleList<closure>();

        /// <summary>
        /// Entries are copied to a pooled list first, so a callback that calls Set and changes
        /// _list cannot disturb this loop. When two entries share a name, only the first bound
        /// fires.
        /// </summary>
        private void on_click(string n)
        {
            if(this._list == null) return;
            using(var VO = new RecycleListVO<closure>())
            {
                var arr = VO.list;
                arr.AddRange(this._list);
                for(int i = 0; i < arr.Count; i++) 
                {
                    var item = arr[i];
                    if(item.name != n) continue;
                    var actin = this._item.itemAction;
                    actin.OnClosureClick(this._item, this._item.data, item.call);
                    break;
                }
            }
        } 

        private void do_dispose()
        {
            // Running this again does nothing, because _list is null after the first run.
            if(this._list == null) return;
            for(int i = 0; i < this._list.Count; i++)
            {
                var item = this._list[i].behavior;
                if(item != null) item.RemoveListener(on_click);   
            }
            this._list.Dispose();
            this._list = null;
        }

        public void Dispose()
        {
            do_dispose();
            // Finalization is skipped once disposal has been done here.
            GC.SuppressFinalize(this);
        }

        ~ClosureClick() 
        {
            do_dispose();
        }
        
    }

    /// <summary>
    /// .closure = {}
    /// </summary>
    internal class ClosureClickType<T> : IDisposable
    {

        internal ClosureClickType(ISelectableItem item) 
        {
            this._item = item;
        }
        
        internal void Set(string path, object arg)
        {
            if(string.IsNullOrEmpty(path)) path = string.Empty;
            if(path == "self") path = string.Empty;
            var clickObj = ((UIRendererBase)this._item).FindChild(path);
            var clickable = clickObj ? clickObj.GetComponent<IUIClickable<T>>() : null;
            if(clickable == null)
            {
                GlobalLogger.Error(string.Format("{0} has no clickable element {1}", this._item, path));
                return;
            }
            var newOne = arg as LuaFunction;
            for(int i = 0; i < this._list.Count; i++)
            {
                var item = this._list[i];
                if(item.path != path) continue;
                if(newOne == null)
                {
                    if(item.behavior != null) item.behavior.RemoveListener(on_click);
                    this._list.RemoveAt(i);
                    return;
                }
                item.call = newOne;
                return;
            }
            // Unlike ClosureClick, a non-function for a path not yet bound adds nothing.
            if(newOne == null) return;
            clickable.AddListener(on_click);
            this._list.Add(new closure(path, clickable, newOne));
        }

        class closure
        {
            public closure(string n, IUIClickable<T> c, LuaFunction func) 
            {
                this.path = n;
                this.behavior = c;
                this.call = func;
                this.name = ((Component)c).name;
            }
            internal readonly string path;
            internal readonly string name;
            internal readonly IUIClickable<T> behavior;   
            internal LuaFunction call;
        }
        
        private readonly ISelectableItem _item;
        
        private RecycleList<closure> _list = new RecycleList<closure>();

        private void on_click(string n, T v)
        {
            if(this._list == null) return;
            using(var VO = new RecycleListVO<closure>())
            {
                var arr = VO.list;
                arr.AddRange(this._list);
                for(int i = 0; i < arr.Count; i++) 
                {
                    var item = arr[i];
                    if(item.name != n) continue;
                    // The function receives the item, its data, the function itself and the click
                    // value v.
                    item.call.Call(this._item, this._item.data, item.call, v);
                    break;
                }
            }
        } 

        private void do_dispose()
        {
            if(this._list == null) return;
            for(int i = 0; i < this._list.Count; i++)
            {
                var item = this._list[i].behavior;
                if(item != null) item.RemoveListener(on_click);   
            }
            this._list.Dispose();
            this._list = null;
        }

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }

        ~ClosureClickType() 
        {
            do_dispose();
        }
    }

}
