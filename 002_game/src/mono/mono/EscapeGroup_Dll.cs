/*
 * Picks a random point inside one of its event areas whose center lies at least a given distance
 * from a point.
 */
using System.Linq;
using game.mono.area;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;

namespace game.mono.mono
{
    public abstract class EscapeGroup_Dll:MonoBehaviour
    {
        public EventArea_Dll[] areas = new EventArea_Dll[0];

        public bool TryGetEscapePosition(Vector3 awayfrom, float minDistance, out Vector3 pos)
        {
            pos = Vector3.zero;
            if (areas.Length == 0)return false;
            // The pooled list is valid only inside this using block. It collects the areas whose
            // centers are far enough away, comparing squared distance against minDistance.Sqr().
            using (var useful = default(RecycleListVO<EventArea_Dll>))
            {
                var arealist = useful.list;
                foreach (var eventArea in areas)
                {
                    if ((eventArea.GetCenter() - awayfrom).sqrMagnitude >= minDistance.Sqr())
                    {
                        arealist.Add(eventArea);
                    }
                }

                var find = false;
                if (arealist.Count > 0)
                {
                    // Chooses uniformly among the candidates; with 3 candidates the index is 0, 1
                    // or 2. If no area qualified, pos stays zero and the method returns false.
                    var index = pure.ticker.GameTicker.systemRandom.Next(0, arealist.Count);
                    var area = arealist[index];
                    pos = area.GetRandomPosition();
                    find = true;
                }

                return find;
            }
        }

    }
}
