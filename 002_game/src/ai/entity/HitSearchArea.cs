/*
 * Tests a configured sight area against a ShapeShield. Round builds a circle and ignores orient.
 * Sector builds a sector using orient and angle. Line builds a segment facing forward rotated by
 * orient, with radius as its length and the given thickness. The offset is added to the position
 * without rotation in every case, and an unknown shape throws.
 */
using System;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.entity
{
    using mono.range;

    public struct HitSearchArea
    {
        public Vector3    position;
        public float       orient;
        public SightData sight;

        public SightShape type => this.sight.type;

        public bool Hit(ShapeShield shield)
        {
            switch (this.type)
            {
                case SightShape.Round:
                    var round = new ShapeCircle
                    {
                        position = this.position + this.sight.offset,
                        radius = this.sight.radius
                    };
                    return shield.Hit(round);

                case SightShape.Sector:
                    var sector = new ShapeSector
                    {
                        orient = this.orient,
                        position = this.position + this.sight.offset,
                        radius = this.sight.radius,
                        angle = this.sight.angle
                    };
                    return shield.Hit(sector);

                case SightShape.Line:
                    var line = new ShapeSegment
                    {
                        position = this.position + this.sight.offset,
                        forward = VectorMath.Rotate(Vector3.forward, this.orient),
                        length = this.sight.radius,
                        thickness = this.sight.thickness
                    };
                    return shield.Hit(line);

                default: throw new ArgumentOutOfRangeException();
            }
        }
    }
}
