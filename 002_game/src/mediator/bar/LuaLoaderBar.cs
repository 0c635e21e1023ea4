/*
 * Drives a Lua-scripted loading bar: the constructor casts the Lua table to ILuaBar and calls
 * onInit, then each Update sums the registered progress units and passes current, total and a
 * download speed to onUpdate. Errors and phase changes are forwarded to Lua inside try/catch
 * blocks that log exceptions. Update has no such guard. Dispose calls onDestroy, releases the Lua
 * binding and nulls it along with the unit list. After that, Add and Remove return early, while
 * Update, Clear, Error and SetPhase expect not to be called.
 */
using System;
using XLua;
using System.Collections.Generic;
using UnityEngine;
using pure.utils.debug;
using game.ui;
using pure.utils.memory;
using pure.utils.task.interfaces;
using pure.net.http;
namespace game.mediator.bar
{
    public class LuaLoaderBar : UIRendererBase, IProgressBar
    {
        ILuaBar _lua;
        /// <summary>
        /// Units summed on every Update; Add keeps duplicates out so each unit counts once.
        /// </summary>
        List<IProgressable> _units = new List<IProgressable>();
        protected override Transform renderRoot { get; }

        DownloadSpeed _speeder;

        public LuaLoaderBar(GameObject go,LuaTable lua)
        {
            renderRoot = go.transform;
            _lua = lua.Cast<ILuaBar>();
            _lua.onInit(this);
            // Created after onInit, so onInit must not call Update.
            _speeder = new DownloadSpeed();
        }



        public void Start(IProgressable unit)
        {
        }

        public void Add(IProgressable unit)
        {
            // The list is null after Dispose, so late adds are ignored.
            if (_units == null) return;
            if (!_units.Contains(unit))
            {
                _units.Add(unit);
            }
        }

        public void Remove(IProgressable unit)
        {
            if (_units == null) return;
            _units.Remove(unit);
        }

        public void Error(IProgressable unit)
        {
            try
            {
                _lua.onError(this, unit.description);
            }
            catch(Exception e)
            {
                GlobalLogger.Error(e);
            }
        }


        public void Error(string message)
        {
            try
            {
                _lua.onError(this, message);
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
            }
        }

        public void Update()
        {
            float total = 0;
            float current = 0;
            // Example: units with total/current 100/40 and 50/50 give total 150 and current 90.
            for(int i=0,imax=_units.Count;i<imax;i++)
            {
                total += _units[i].totalValue;
                current += _units[i].currentValue;
            }
            _speeder.Update(current, total);
            // Not wrapped in try/catch, so a Lua exception reaches the caller.
            _lua.onUpdate(this, current, total,_speeder.speed);
        }

        public void SetPhase(int phase)
        {
            try
            {
                _lua.setPhase(this, phase);
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
            }
        }

        public void Clear()
        {
            // Keeps the Lua binding, unlike Dispose, so the bar can be reused.
            _speeder.Clear();
            _units.Clear();
        }

        public void Dispose()
        {
            // The null checks make a second Dispose do nothing.
            if(_lua!=null)
            {
                _lua.onDestroy(this);
                _lua.Dispose();
                _lua = null;
            }
            if (_units != null)
            {
                _units.Clear();
                _units = null;
            }
        }
        #region IProgressBar Members

        public bool visible { get; set; }

        #endregion

        public override string ToString()
        {
            return $"LuaLoaderBar {GameObjectUtils.GetFullPath(renderRoot, null)}";
        }
    }
}
