/*
 * Log unit that opens a UI panel through PanelManager and keeps running until that panel is no
 * longer active.
 */
using System.Collections;
using UnityEngine;
using pure.ticker;
using game.mediator;

namespace game.ui
{
    public class Log_Panel : LogUnit
    {
        private IEnumerator _process;
        private MediatorCore _med;
        private readonly string _panel;
        private readonly object _arg;

        /// <summary>
        /// Compares the name by string value and the argument by reference; RemovePanel uses this.
        /// </summary>
        public bool Equals(string p, object o)
        {
            return _panel == p && o == _arg;
        }

        public Log_Panel(string panel,object arg)
        {
            _panel = panel;
            _arg = arg;
        }

        internal override void Start()
        {
            _process = show_panel();
        }

        internal override void Stop()
        {
            // Hides the panel only if the open call returned a mediator.
            if (_med != null)
            {
                _med.Hide(null);
                _med = null;
            }
        }

        internal override bool SameTo(LogUnit rhs)
        {
            var k = rhs as Log_Panel;
            if (k == null) return false;

            return k._panel == _panel && k._arg == _arg;
        }

        internal override bool MoveNext()
        {
            // Returns false before Start and after the panel closes, which is when _process
            // becomes null.
            return _process != null && _process.MoveNext();
        }

        private IEnumerator show_panel()
        {
            
            // Runs on the first MoveNext, not in Start. A null mediator or an error ends the unit
            // right away.
            _med = PanelManager.Open(_panel, _arg, null);

            while (_med == null || _med.error) yield break;

            // Waits for the panel to become active, then for it to go inactive again. An error
            // while opening ends the unit early.
            while (!_med.active)
            {
                if (_med.error) yield break;
                yield return null;
            }
            
            while (_med.active)
            {
                yield return null;
            }

            _process = null;
        }
    }
}
