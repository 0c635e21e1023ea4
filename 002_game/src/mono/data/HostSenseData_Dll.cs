/*
 * Inspector sense settings; each GetAux call builds a new Aux_Sense, copies range, circle and
 * angle into it, and points its source back at this component.
 */
using game.ai.auxliliary;
using UnityEngine;


namespace game.mono.data {
    public abstract class HostSenseData_Dll :MonoBehaviour {
		public float range = 5;
		public float angle = 45;
		public float circle = 0.1f;
		public SourceScene[] actions = new SourceScene[0];

        public Aux_Sense GetAux()
        {
            var r = new Aux_Sense
            {
                range = range,
                circle = circle,
                angle = angle,
                source = this,
            };
            return r;
        }
    }
}
