/*
 * Acts both as the progress item shown on the outer bar during downloads and as the progress bar
 * that loader units report into. Finished units' totals and explicit increments accumulate in
 * _baseLoaded. Update adds the live values of units that are still registered. The three counters
 * track units started, units finished, and units failed, and AssetDownload waits on them.
 */
using System.Collections.Generic;
using pure.utils.task.interfaces;

namespace game.asset {
    internal class AssetProgress_Load : IProgressable, IProgressBar {

        private float _baseLoaded;

        internal int cnt_loaded;
        internal int cnt_total;
        internal int cnt_error;

        private List<IProgressable> _unitList = new List<IProgressable>();

        public void Incre(long c) {
            _baseLoaded += c;
        }

        void IProgressBar.Start(IProgressable unit) {
            if (!_unitList.Contains(unit))
                _unitList.Add(unit);
        }

        /// <summary>
        /// Does nothing. Only Start registers a unit for live summing.
        /// </summary>
        void IProgressBar.Add(IProgressable unit) {
        }

        void IProgressBar.Remove(IProgressable unit) {
            // A finished registered unit has its full totalValue folded into the base, so its
            // bytes stay counted after it is dropped from the list.
            if (_unitList.Remove(unit)) {
                _baseLoaded += unit.totalValue;
            }
        }

        /// <summary>
        /// Example: a base of 300 with live units at 50 and 20 gives a currentValue of 370.
        /// </summary>
        public void Update() {
            currentValue = _baseLoaded;
            foreach (var unit in _unitList)
                currentValue += unit.currentValue;
            if (progressBar != null) progressBar.Update();
        }

        void IProgressBar.Error(IProgressable unit) {
            if (progressBar != null) progressBar.Error(unit);
        }

        void IProgressBar.Error(string message) {
            if (progressBar != null) progressBar.Error(message);
        }

        bool IProgressBar.visible {
            get; set;
        }

        public string description { get; set; }

        public float currentValue {
            get; set;
        }

        public float totalValue {
            get; set;
        }

        public IProgressBar progressBar {
            get; set;
        }

        public void SetPhase(int phase) {
            if (progressBar != null) progressBar.SetPhase(phase);
        }

        /// <summary>
        /// Resets the byte totals only. The unit counters and the registered unit list are left
        /// unchanged.
        /// </summary>
        public void Clear() {
            _baseLoaded = 0;
            totalValue = 0;
            if (progressBar != null) progressBar.Clear();
        }

        public void Dispose() {
        }
    }
}
