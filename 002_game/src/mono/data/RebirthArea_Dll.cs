/*
 * Each area adds itself to a static list on Awake and removes itself on OnDestroy.
 * GetNearestPoint, exposed to Lua, draws one random point from every registered area and returns
 * the one with the smallest squared distance to the entity.
 */
using System.Collections.Generic;
using game.ai.entity;
using game.manager;
using game.mono.range;
using pure.lua;
using UnityEngine;


namespace game.mono.data {
    public abstract class RebirthArea_Dll : MonoBehaviour {
        private static List<RebirthArea_Dll> rebirthList = new List<RebirthArea_Dll>();

        public Range_Data range;

        [LuaNameSpace]
        public static Vector3 GetNearestPoint(long entityId) {
            var en = EntityManager.Find<IModelEntity>(entityId);
            // An unknown id yields Vector3.zero; with no registered areas, the entity's own
            // position is returned.
            if (en == null) return Vector3.zero;
            var nearest = en.position;
            var origin = en.position;
            var min = float.PositiveInfinity;
            for (var i = 0; i < rebirthList.Count; i++) {
                var area = rebirthList[i];
                // The point is random for each call, so two calls with the same entity can return
                // different points.
                var point = area.range.GetRandomPosition(area.transform.position);
                var dist = (point - origin).sqrMagnitude;
                if (dist < min) {
                    min = dist;
                    nearest = point;
                }
            }
            return nearest;
        }

        protected void Awake() {
            rebirthList.Add(this);
        }

        protected void OnDestroy() {
            rebirthList.Remove(this);
        }
    }
}
