/*
 * SightData describes a detection shape on the XZ plane (circle, sector or thick line) that is
 * placed relative to an observer's position and orientation through offset and rotate. A query
 * goes from the public InSight or GetInsight into in_sight, which moves the origin by the rotated
 * offset, flattens heights and dispatches by type to one of the detect_ tests. When an entity's
 * own centre and radius miss, its physic cylinders are tested, but only those whose work flags
 * share a bit with the requested SightWork. The GetInsight overloads without a source list first
 * take candidates from SceneCenter.aoi into a pooled list, then filter them. OnSegment and
 * GetEnityOnSegment apply the same centre-then-cylinders test to a thick segment, independent of
 * the shape fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using game.ai.entity;
using game.manager;
using game.mono.data;
using pure.refactor.property;
using UnityEngine;
using pure.lua;
using pure.utils.memory;
using XLua;
using pure.utils.mathTools;
using game.physic;


namespace game.mono.range
{
    [Serializable, LuaCallCSharp, GCOptimize,LuaNameSpace,SerializeStruct]
    public struct SightData
    {
        /// <summary>
        /// Only operator == uses this tolerance; Equals compares the fields exactly, so the two can
        /// disagree on values that differ by less than it.
        /// </summary>
        const float EPSILON = 0.0000001f;
        public SightShape type;
        /// <summary>
        /// Reach of the shape: the radius for Round and Sector, and the length of the axis for
        /// Line.
        /// </summary>
        [Range(0.1f, 300)] public float radius;
        /// <summary>
        /// Full opening of the sector; detect_sector passes half of it on each side of the facing.
        /// </summary>
        [Range(1, 360)] public float angle;
        /// <summary>
        /// Full width of the Line shape; detect_line uses half of it as the half-width around the
        /// axis.
        /// </summary>
        [Range(0.1f, 30f)] public float thickness;
        public Vector3 offset;//偏移
        /// <summary>
        /// Added to the observer's orientation by Sector and Line only; Round ignores it, and both
        /// constructors set it to 0.
        /// </summary>
        public float rotate; //旋转


        public bool Equals(SightData other)
        {
            return type == other.type &&
                   radius.Equals(other.radius) &&
                   thickness.Equals(other.thickness) &&
                   angle.Equals(other.angle) &&
                   rotate.Equals(other.rotate) &&
                   offset.Equals(other.offset);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is SightData && Equals((SightData) obj);
        }

        /// <summary>
        /// Mixes every field with multiply-by-397 and xor; unchecked lets the multiplication wrap
        /// on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int) type;
                hashCode = (hashCode * 397) ^ radius.GetHashCode();
                hashCode = (hashCode * 397) ^ thickness.GetHashCode();
                hashCode = (hashCode * 397) ^ angle.GetHashCode();
                hashCode = (hashCode * 397) ^ offset.GetHashCode();
                hashCode = (hashCode * 397) ^ rotate.GetHashCode();
                return hashCode;
            }
        }

        #region user operator

        /// <summary>
        /// Float fields match within EPSILON, while offset uses Vector3 == and type must be
        /// identical.
        /// </summary>
        public static bool operator ==(SightData lhs, SightData rhs)
        {
            return lhs.type == rhs.type &&
                   UnityEngine.Mathf.Abs(lhs.angle - rhs.angle) < EPSILON &&
                   UnityEngine.Mathf.Abs(lhs.radius - rhs.radius) < EPSILON &&
                   UnityEngine.Mathf.Abs(lhs.thickness - rhs.thickness) < EPSILON &&
                   UnityEngine.Mathf.Abs(lhs.rotate - rhs.rotate) < EPSILON &&
                   lhs.offset == rhs.offset;
        }

        public static bool operator !=(SightData lhs, SightData rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Scales only radius. The copy is built through the constructor, so its rotate is 0
        /// whatever a.rotate was.
        /// </summary>
        public static SightData operator *(SightData a, float d)
        {
            return new SightData(a.type, r: a.radius * d, a: a.angle, thick: a.thickness, off: a.offset);
        }

        #endregion

        #region SightData api

        /// <summary>
        /// p is flattened to (x, z) and tested against the segment with a strict bound on radius
        /// plus the full thickness. Example: radius 0.5 and thickness 1 give a hit when the squared
        /// distance is below 2.25.
        /// </summary>
        public static bool OnSegment(Vector3 origin, Vector3 to, float thickness, Vector3 p, float radius)
        {
            var sqrDistanceToSegment =
                VectorMath.SqrDistanceToSegment(new UnityEngine.Vector2(p.x, p.z), origin.ToVec2(),
                    to.ToVec2());
            return sqrDistanceToSegment < (radius + thickness).Sqr();
        }

        /// <summary>
        /// Tests the entity centre first. Only an IModelEntity with a non-empty cylinder list gets
        /// a second chance, through each cylinder whose work flags overlap work.
        /// </summary>
        public static bool OnSegment(Vector3 origin, Vector3 to, float thickness, IMovable o, SightWork work)
        {
            if (OnSegment(origin, to, thickness, o.position, o.radius)) return true;

            var entity = o as IModelEntity;
            IAuxPhysic val;
            if (entity == null || (val = entity.physic) == null || val.cylinders == null || val.cylinders.Count == 0)
                return false;

            var cylinders = val.cylinders;
            for (var i = 0; i < cylinders.Count; i++)
            {
                var collideWall = cylinders[i];
                if ((collideWall.work & work) != 0 && OnSegment(origin, to, thickness, collideWall.position,
                        collideWall.radius))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Appends hits to dst without clearing it. Nothing is added when the scene has no aoi.
        /// </summary>
        public static void GetEnityOnSegment<T>(Vector3 from, Vector3 to, float thickness, List<T> dst,
            SightWork work) where T : class, IMovable
        {
            var acc = SceneCenter.aoi;
            if (acc == null) return;

            // The candidate box spans the segment's x and z extent. From (0,0,0) to (4,0,2) it
            // covers x 0..4 and z 0..2 before being widened by thickness.
            var minx = Math.Min(from.x, to.x);
            var minz = Math.Min(from.z, to.z);
            var maxx = Math.Max(from.x, to.x);
            var maxz = Math.Max(from.z, to.z);
            var box = new Rect(minx, minz, maxx - minx, maxz - minz);
            box = RectMath2F.Extend(box, thickness, thickness);

            // The pooled list is released when the using block ends, so it is only read inside it.
            using (var lv = new RecycleListVO<T>())
            {
                var list = lv.list;
                acc.GetObjectInArea<T>(box, list);
                for (int i = 0; i < list.Count; i++)
                {
                    var movable = list[i];
                    if (OnSegment(from, to, thickness, movable, work))
                    {
                        dst.Add(movable);
                    }
                }
            }
        }

        #endregion

        #region detect in sight

        /// <summary>
        /// 线形判定
        /// </summary>
        static bool detect_line(SightData sight, Vector3 position, float orient, Vector3 en_position, float en_radius)
        {
            // A cheap distance reject comes first: anything farther than radius plus en_radius
            // cannot touch an axis of that length.
            var p1 = position.ToVec2();
            var en_p = en_position.ToVec2();

            var distV = en_p - p1;
            var sqrMagnitude = distV.sqrMagnitude;
            var sum_radius = sight.radius + en_radius;
            if (sqrMagnitude > sum_radius.Sqr())
                return false;

            // The axis end p2 lies radius units along forward, turned by orient plus rotate from
            // the panned origin.
            var extVec3 = VectorMath.Rotate(Vector3.forward, orient + sight.rotate) * sight.radius;
            var sightV2 = VectorMath.ToVec2(extVec3);
            var p2 = sightV2 + p1;

            //判断角色中点到轴线的距离
            var sqrDist = VectorMath.SqrDistanceToSegment(en_p, p1, p2);
            // Inclusive test against half the thickness plus the target radius. Example: thickness
            // 1 and en_radius 0.5 accept a squared distance up to 1.
            return sqrDist <= ((sight.thickness * 0.5f + en_radius).Sqr());
        }

        /// <summary>
        /// 扇形判定
        /// </summary>
        static bool detect_sector(SightData sight, Vector3 position, float orient, Vector3 en_position,
            float en_radius)
        {
            float ang = sight.angle;
            // The target radius extends the sector's reach, so a body whose edge enters the arc
            // still counts.
            return VectorMath.InSector(en_position, position, orient + sight.rotate,
                ang * 0.5f,
                extRadius: sight.radius + en_radius);
        }

        /// <summary>
        /// 圆形判定
        /// </summary>
        static bool detect_circle(SightData sight, Vector3 position, Vector3 en_position, float en_radius)
        {
            // Inclusive: a target exactly at radius plus en_radius is in sight.
            var sqrDistance = (position - en_position).ToVec2().sqrMagnitude;
            return sqrDistance <= (sight.radius + en_radius).Sqr();
        }


        static Vector3 pan(Vector3 a, float orient, Vector3 off)
        {
            // A zero offset skips the rotation and returns the position unchanged.
            if (off == Vector3.zero) return a;
            return a + VectorMath.Rotate(off, orient);
        }

        static bool in_sight(SightData sight, Vector3 position, float orient, Vector3 en_position, float en_radius)
        {
            //y is not the vertical, so reset make it to z;
            position = pan(position, orient, sight.offset);
            // Zeroing happens after pan, so offset.y never affects the result. The vectors are
            // local copies, so the caller's values are not changed.
            position.y = en_position.y = 0;

            switch (sight.type)
            {
                case SightShape.Round:
                    return detect_circle(sight, position, en_position, en_radius);
                case SightShape.Sector:
                    return detect_sector(sight, position, orient, en_position, en_radius);
                case SightShape.Line:
                    return detect_line(sight, position, orient, en_position, en_radius);
                default:
                    // An int-cast type outside the three shapes ends here.
                    throw new ArgumentOutOfRangeException();
            }
        }


        static bool in_sight(SightData sight, Vector3 position, float orient, IMovable o, SightWork work)
        {
            // The centre test short-circuits; cylinders are only checked when the body itself
            // misses.
            if (in_sight(sight, position, orient, o.position, o.radius)) return true;

            IList<CollideWall> walls;
            if (!fetch_walls(o, out walls)) return false;

            for (var i = 0; i < walls.Count; i++)
            {
                var a = walls[i];
                if ((a.work & work) != 0 && in_sight(sight, position, orient, a.position, a.radius))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false for a non-IModelEntity, a null physic or null cylinders. An empty list
        /// returns true, and the caller's loop then does nothing.
        /// </summary>
        static bool fetch_walls(IMovable m, out IList<CollideWall> walls)
        {
            walls = null;
            var mv = m as IModelEntity;
            if (mv == null) return false;
            var p = mv.physic;
            if (p == null) return false;

            walls = p.cylinders;
            return walls != null;
        }


        /// <summary>
        /// Each entity is added at most once per pass: continue after a centre hit, break after the
        /// first matching cylinder. Duplicates already in src or dst are not filtered.
        /// </summary>
        static void get_insight_list<T>(SightData sight, Vector3 position, float orient, IList<T> src, ICollection<T> dst,
            SightWork work)
            where T : IMovable
        {
            for (int i = 0; i < src.Count; i++)
            {
                var o = src[i];
                if (in_sight(sight, position, orient, o.position, o.radius))
                {
                    dst.Add(o);
                    continue;
                }

                IList<CollideWall> walls;
                if (!fetch_walls(o, out walls)) continue;

                for (var j = 0; j < walls.Count; j++)
                {
                    var a = walls[j];
                    if ((a.work & work) != 0 && in_sight(sight, position, orient, a.position, a.radius))
                    {
                        dst.Add(o);
                        break;
                    }
                }
            }
        }

        #endregion


        /// <summary>
        /// Writing new SightData() with no arguments uses the struct's zero initialisation, not
        /// these defaults, so every field is 0 and type is the zero shape.
        /// </summary>
        public SightData(SightShape t = SightShape.Round, float r = 5f, float a = 60,
            float thick = 1f, Vector3 off = default(Vector3))
        {
            type = t;
            radius = r;
            thickness = thick;
            angle = a;
            offset = off;
            rotate = 0;
        }




        public SightData(int t, float r = 5f, float a = 60,
            float thick = 1f, Vector3 off = default(Vector3))
        {
            // The cast is not range checked. An unknown value makes in_sight and ToString throw
            // ArgumentOutOfRangeException.
            type = (SightShape) t;
            radius = r;
            thickness = thick;
            angle = a;
            offset = off;
            rotate = 0;
        }

        /// <summary>
        /// 判断en是否在this的视野中
        /// </summary>
        /// <param name="work">实体属性</param>
        public bool InSight(IModelEntity a, IModelEntity b, SightWork work = SightWork.CanSee)
        {
            // A missing observer is an error, while a missing target only means not seen; a
            // blinded observer sees nothing.
            if (a == null)
                throw new Exception("sight data: a is null");

            if (b == null)
                return false;

            if ((a.buffMode & BuffControlMode.Blind) != 0) return false;

            return in_sight(this, a.position, a.orientation, b, work);
        }

        /// <summary>
        /// 判断是否在自己的视野中
        /// </summary>
        public bool InSight(Vector3 position, float orient, IMovable en, SightWork work = SightWork.CanSee)
        {
            return in_sight(this, position, orient, en, work);
        }

        public void GetInsight<T>(Vector3 position, float orient, IList<T> src, ICollection<T> dst, SightWork work)
            where T : IMovable
        {
            get_insight_list(this, position, orient, src, dst, work);
        }

        public void GetInsight<T>(Vector3 position, float orient, ICollection<T> to, SightWork work)
            where T : class, IMovable
        {
            var acc = SceneCenter.aoi;
            if (acc == null) return;
            // Starts from a zero-size rect at the observer and widens it by twice the sight
            // radius. The offset and the candidates' own radii are not added here.
            var rect = new Rect(position.ToVec2(), UnityEngine.Vector2.zero);
            rect = RectMath2F.Extend(rect, radius * 2, radius * 2);
            using (var lv = new RecycleListVO<T>())
            {
                var list = lv.list;
                acc.GetObjectInArea<T>(rect, list);
                get_insight_list<T>(this, position, orient, list, to, work);
            }
        }

        /// <summary>
        /// searchRadius参数用于检测体型大的entity,要保证体型大的entity中心点在周围,也会被选中后再进行sight判断
        /// </summary>
        public void GetInsight(Vector3 position, float orient, float searchRadius, ICollection<IModelEntity> to,
            SightWork work)
        {
            var acc = SceneCenter.aoi;
            if (acc == null) return;
            var rect = new Rect(position.ToVec2(), UnityEngine.Vector2.zero);
            // The search area never shrinks below the sight radius. Example: searchRadius 3 with
            // radius 8 searches with 8, and searchRadius 12 keeps 12 so large bodies centred
            // outside the shape can still be tested.
            searchRadius = UnityEngine.Mathf.Max(searchRadius, this.radius);
            rect = RectMath2F.Extend(rect, searchRadius * 2, searchRadius * 2);
            using (var lv = new RecycleListVO<IModelEntity>())
            {
                var list = lv.list;
                acc.GetObjectInArea<IModelEntity>(rect, list);
                get_insight_list<IModelEntity>(this, position, orient, list, to, work);
            }
        }


        /// <summary>
        /// Prints only the fields that matter for the current shape: angle for Sector, thickness
        /// for Line.
        /// </summary>
        public override string ToString()
        {
            switch (type)
            {
                case SightShape.Round:
                    return string.Format("SD(t:{0}), R:{1}, OFF:{2}", type, radius, offset);
                case SightShape.Sector:
                    return string.Format("SD(t:{0}), R:{1}, A:{2}, OFF:{3}", type, radius, angle, offset);
                case SightShape.Line:
                    return string.Format("SD(t:{0}), R:{1}, TH:{2}, OFF:{3}", type, radius, thickness, offset);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
