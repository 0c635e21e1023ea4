/*
 * Checks whether a thick segment, running from the start to the end of a move, crosses a live
 * shield whose host is an enemy of the moving entity. The first matching shield is set to Dead and
 * its hit count raised, so it stops blocking, and a shield renderer then turns that into its death
 * display and later disposal.
 */
using pure.utils.memory;
using System.Collections.Generic;
using System;
using UnityEngine;
using pure.utils.mathTools;
using game.physic;
using game.mono.data;
using game.manager;

namespace game.ai.entity
{
    public struct ShieldHitTestJob
    {
        private struct finder : IAOIPredicator<ILightShield>
        {
            public ShapeSegment segment;
            public IModelEntity entity;

            public bool Check(ILightShield shield)
            {
                // A shield already hit is skipped, so each shield stops at most one segment.
                if (shield.hit > 0)
                    return false;

                if (shield.mode == ActionMode.Dead)
                    return false;

                IModelEntity host = shield.host;
                if (host == null)
                    return false;

                Relation r = entity.GetRelationTo(host);
                // Only hosts the entity regards as enemies count.
                if ((r & Relation.Enemy) == 0)
                {
                    return false;
                }
                ShapeShield shape = shield.GetShape();
                return shape.Hit(segment);
            }

        }

        public readonly IModelEntity entity;

        public readonly float radius;
        public readonly Vector3 from;
        public readonly Vector3 to;

        public ShieldHitTestJob(IModelEntity e, Vector3 a, Vector3 b, float r)
        {
            entity = e;
            from = a;
            to = b;
            radius = r;
        }

        public bool HitTest()
        {
            Vector3 v = to - from;
            // Moves shorter than 0.01 on the ground plane are ignored.
            if (VectorMath.ToVec2(v).sqrMagnitude < 0.0001f)
                return false;



            IAoi aoi = SceneCenter.aoi;
            if (aoi == null)
                return false;

            // The query square is centred on from, with half-size max(2 × radius, 4); radius 1
            // gives an 8 by 8 square.
            float widthall = Math.Max(radius * 2f, 4f);
            Vector2 wh = new Vector2(widthall, widthall);
            Rect rg = new Rect(VectorMath.ToVec2(from) - wh, wh * 2f);
            // The temporary list comes from RecycleListVO and is released when the block ends.
            using (RecycleListVO<ILightShield> tmpouts = default(RecycleListVO<ILightShield>))
            {
                List<ILightShield> outs = tmpouts.list;
                aoi.GetObjectInArea(rg, outs, new finder()
                {
                    segment = new ShapeSegment()
                    {
                        forward = v.normalized,
                        length = v.magnitude,
                        position = from,
                        thickness = radius
                    },
                    entity = entity
                });
                if (outs.Count > 0)
                {
                    // Only the first match is consumed, even if several shields pass the check.
                    ILightShield s = outs[0];
                    s.mode = ActionMode.Dead;
                    s.hit++;
                    return true;
                }
            }
            return false;
        }
    }
}
