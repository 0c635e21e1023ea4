/*
 * On enable, checks every territory and sets bit i of the mask seed when territory i has a visible
 * unit, so territories 0 and 2 give seed 5.
 */
using UnityEngine.EventSystems;

namespace game.ui
{
    public abstract class MapUnitDll_World : UIBehaviour
    {
        public MultiBlurMask_Dll mask;
        public MapUnitDll_Territory[] territories;

        protected override void OnEnable()
        {
            var seed = 0L;
            for (int i = 0; i < territories.Length; i++)
            {
                var t = territories[i];
                if (t.Check())
                {
                    seed = 1L << i | seed;
                }
            }

            if (mask)
            {
                mask.seed = seed;
            }
        }
    }
}
