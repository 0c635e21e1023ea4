/*
 * A progress item for the comparison phase. A worker thread raises currentValue and totalValue and
 * finally sets done. description is always empty.
 */
using pure.utils.task.interfaces;

namespace game.asset {
    internal class AssetProgress_Compare : IProgressable {

        public bool done;

        public string description {
            get { return string.Empty; }
        }

        public float currentValue {
            get; set;
        }

        public float totalValue {
            get; set;
        }

        public IProgressBar progressBar {
            get; set;
        }
    }
}
