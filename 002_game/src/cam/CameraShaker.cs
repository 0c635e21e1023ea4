/*
 * Keeps the set of active shake entries and blends them into one camera offset and size. Add and
 * Remove insert and drop entries; adding an entry that is already present changes nothing. Get
 * runs under the same lock as Add and Remove, so entries can change from other threads between
 * reads. Get returns false and leaves its arguments unchanged when the set is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game.cam
{
    public class CameraShaker
    {
        private HashSet<CameraShakeCeoff> _ceoffs = new HashSet<CameraShakeCeoff>();

        public void Add(CameraShakeCeoff ceoff)
        {
            lock (this._ceoffs)
            {
                this._ceoffs.Add(ceoff);
            }
            
        }

        public void Remove(CameraShakeCeoff ceoff)
        {
            lock (this._ceoffs)
            {
                this._ceoffs.Remove(ceoff);
            }
            
        }

        public bool Get(ref Vector3 offset, ref float cameraSize)
        {
            lock (this._ceoffs)
            {
                // The incoming values are added into the sum but are not counted, so callers pass
                // zero to get a plain average. Example: offsets (2,0,0) and (0,2,0) from zero give
                // (1,1,0).
                int c = this._ceoffs.Count;
                if (c == 0) return false;
                foreach (var g in this._ceoffs)
                {
                    offset = offset + g.offset;
                    cameraSize = cameraSize + g.size;
                }
                offset = offset / this._ceoffs.Count;
                cameraSize = cameraSize / this._ceoffs.Count;
                return true;
            }
        }
    }
}
