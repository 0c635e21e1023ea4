/*
 * Navigation path data and value types that mirror engine types field by field. PathPoint holds a
 * position plus an optional set of three animation slots, read in a fixed binary order from a byte
 * reader. NavCppPath keeps an array of such points with jump metadata and turns them into Vector3
 * waypoints, finds the next distinct point or transforms them by a matrix. NavCppJumPath adds a
 * path id and direction, with cloning and a head override. The cpp_ structs convert implicitly to
 * and from Rect, Vector3, PathFindContext and NavLocationInfo, copying fields one to one.
 */
using System.Collections.Generic;
using pure.refactor.serialize;
using pure.utils.debug;
using UnityEngine;

namespace pure.physic
{
    public struct PathPoint
    {
        public float x;
        public float y;
        public float z;
        public bool hasAnimSet;
        public bool block; // 是否镜头聚焦点
        public Anim begin; // 闭幕动作
        public Anim anim; // 中幕动作
        public Anim end; // 开幕动作

        // 动作信息
        public struct Anim
        {
            public int set; // 动作set
            public int phase; // 动作phase
            public float duration; // 持续时间
            public bool move; // 是否需要刷新朝向

            // 获取动作键值
            public int mask { get { return (set << 16) | (phase); } }
        }

        /// <summary>
        /// Uses -1 for set and phase so hasPreset, hasAnim and hasEnd report false for points
        /// without animation data.
        /// </summary>
        private static Anim defaultAnim = new Anim()
        {
            set = -1, phase = -1, duration = 0.0f, move = false
        };
        
        /// <summary>
        /// Stream order: x, y, z floats and a flag; only when the flag is set come block and then
        /// begin, anim, end, each as set int, phase int, duration float, move bool. Without the
        /// flag, block is not read and keeps its previous value.
        /// </summary>
        public void Read(ref UnsafeByteReader ba)
        {
            x = ba.ReadFloat();
            y = ba.ReadFloat();
            z = ba.ReadFloat();
            hasAnimSet = ba.ReadBool();
            if (hasAnimSet)
            {
                block = ba.ReadBool();
                begin.set = ba.ReadInt();
                begin.phase = ba.ReadInt();
                begin.duration = ba.ReadFloat();
                begin.move = ba.ReadBool();
                anim.set = ba.ReadInt();
                anim.phase = ba.ReadInt();
                anim.duration = ba.ReadFloat();
                anim.move = ba.ReadBool();
                end.set = ba.ReadInt();
                end.phase = ba.ReadInt();
                end.duration = ba.ReadFloat();
                end.move = ba.ReadBool();
            }
            else
            {
                begin = defaultAnim;
                anim = defaultAnim;
                end = defaultAnim;
            }
        }


        /// <summary>
        /// Same layout as the UnsafeByteReader overload; the two must change together or streams
        /// will misread.
        /// </summary>
        public void Read(ref IByteReader ba)
        {
            x = ba.ReadFloat();
            y = ba.ReadFloat();
            z = ba.ReadFloat();
            hasAnimSet = ba.ReadBool();
            if (hasAnimSet)
            {
                block = ba.ReadBool();
                begin.set = ba.ReadInt();
                begin.phase = ba.ReadInt();
                begin.duration = ba.ReadFloat();
                begin.move = ba.ReadBool();
                anim.set = ba.ReadInt();
                anim.phase = ba.ReadInt();
                anim.duration = ba.ReadFloat();
                anim.move = ba.ReadBool();
                end.set = ba.ReadInt();
                end.phase = ba.ReadInt();
                end.duration = ba.ReadFloat();
                end.move = ba.ReadBool();
            }
            else
            {
                begin = defaultAnim;
                anim = defaultAnim;
                end = defaultAnim;
            }
        }

        /// <summary>
        /// A slot counts only if animation data was read and both its set and phase differ from -1,
        /// so stored -1 values also mean absent.
        /// </summary>
        public bool hasPreset { get { return hasAnimSet && begin.set != -1 && begin.phase != -1; } }
        public bool hasAnim { get { return hasAnimSet && anim.set != -1 && anim.phase != -1; } }
        public bool hasEnd { get { return hasAnimSet && end.set != -1 && end.phase != -1; } }

        public Vector3 ToVec3()
        {
            return new Vector3(x, y, z);
        }

        public void Set(Vector3 v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }

        public override string ToString()
        {
            return string.Format("({0},{1},{2})", x, y, z);
        }
    }

    // 跳跃路径
    public class NavCppJumPath : NavCppPath
    {
        public int pathId;
        public int dir; // 端点方向（0：起始点为 head， 1：起始点为 tail）

        /// <summary>
        /// Compares only pathId and dir, not the points.
        /// </summary>
        public bool IsSame(NavCppJumPath to)
        {
            return to != null && to.pathId == pathId && to.dir == dir;
        }

        // 复制路径
        public NavCppJumPath Clone()
        {
            // PathPoint is a struct, so copying elements gives an independent point array; the
            // waypoint cache is not copied and the clone builds its own.
            NavCppJumPath path = new NavCppJumPath
            {
                paths = new PathPoint[paths.Length],
                dir = this.dir,
                pathId = this.pathId,
                jumpId = this.jumpId,
                type = this.type,
                srcLayer = this.srcLayer,
                dstLayer = this.dstLayer
            };
            for (int k = 0; k < path.paths.Length; k++)
            {
                path.paths[k] = paths[k];
            }

            return path;
        }

        public NavCppJumPath SetHead(Vector3 v)
        {
            // Array elements are structs, so the point is copied, edited and written back.
            var p = paths[0];
            p.x = v.x;
            p.y = v.y;
            p.z = v.z;
            paths[0] = p;
            return this;
        }
    }

    public class NavCppPath
    {
        public int jumpId;
        public int type; // 跳点类型
        public short srcLayer;
        public short dstLayer;
        public PathPoint[] paths;
        private Vector3[] _waypoints;

        /// <summary>
        /// Builds the array on the first call and then returns that same shared array; later edits
        /// to paths through SetHead or multiple do not refresh it.
        /// </summary>
        public Vector3[] GetWaypoints()
        {
            if (_waypoints == null)
            {
                _waypoints = new Vector3[paths.Length];
                for (int i = 0; i < paths.Length; i++)
                {
                    _waypoints[i] = paths[i].ToVec3();
                }
            }
            return _waypoints;
        }

        /// <summary>
        /// Appends to the list without clearing it.
        /// </summary>
        public void GetWaypoint(List<Vector3> to)
        {
            for (int i = 0; i < paths.Length; i++)
            {
                to.Add(paths[i].ToVec3());
            }
        }

        /// <summary>
        /// 获取下一个路点（过滤掉与自己位移一致的点）
        /// </summary>
        /// <param name="next"></param>
        /// <returns></returns>
        public bool GetNextPoint(Vector3 start, out Vector3 next)
        {
            // Returns the first point that differs from start under Unity's approximate Vector3
            // equality, e.g. points (0,0,0),(0,0,0),(1,0,2) with start (0,0,0) give (1,0,2); if
            // every point matches, it returns false and zero.
            for (int i = 0; i < paths.Length; i++)
            {
                var pnt = paths[i].ToVec3();
                if (pnt == start) continue;
                next = pnt;
                return true;
            }
            next = Vector3.zero;
            return false;
        }


        public void multiple(Matrix4x4 m)
        {
            for (int i = 0; i < paths.Length; i++)
            {
                var p = paths[i];
                // MultiplyPoint applies translation as well as rotation and scale; the struct is
                // written back because p is a copy.
                var v = m.MultiplyPoint(p.ToVec3());
                p.Set(v);
                paths[i] = p;
            }
        }

    }




    // 矩形
    public struct cpp_rect
    {
        internal float x;
        internal float y;
        internal float w;
        internal float h;

        public static implicit operator cpp_rect(Rect v)
        {
            return new cpp_rect
            {
                x = v.x, y = v.y, w = v.width, h = v.height
            };
        }

        public static implicit operator Rect(cpp_rect v)
        {
            return new Rect(v.x, v.y, v.w, v.h);
        }
    }

    public  struct cpp_vector3
    {
        public float x;
        public float y;
        public float z;
        /// <summary>
        /// Converting from Vector3 sets t to -1, and converting to Vector3 drops t.
        /// </summary>
        public int t; // triangle

        public static implicit operator Vector3(cpp_vector3 v)
        {
            return new Vector3(v.x, v.y, v.z);
        }

        public static implicit operator cpp_vector3(Vector3 v)
        {
            return new cpp_vector3
            {
                x = v.x,
                y = v.y,
                z = v.z,
                t = -1
            };
        }
    }

    public  struct cpp_pathfind_context
    {
        public cpp_vector3 src;
        public cpp_vector3 dst;
        public float radius;
        public int loopAdd;


        public static implicit operator cpp_pathfind_context(PathFindContext v)
        {
            return new cpp_pathfind_context
            {
                src = v.source,
                dst = v.destiny,
                radius = v.radius,
                loopAdd = v.loopAdd,
            };
        }
    }


    // 地图检查点信息
    public struct cpp_location_info
    {
        private cpp_vector3 pos;
        private int triangle;
        private short passable;
        private short layer;

        /// <summary>
        /// A nonzero passable becomes true; the reverse conversion stores true as 1 and false as 0.
        /// </summary>
        public static implicit operator NavLocationInfo(cpp_location_info v)
        {
            return new NavLocationInfo
            {
                pos = v.pos, layer = v.layer, passable = v.passable!=0, triangle = v.triangle
            };
        }

        public static implicit operator cpp_location_info(NavLocationInfo v)
        {
            return new cpp_location_info
            {
                pos = v.pos,
                layer = v.layer,
                passable = (short)(v.passable?1:0),
                triangle = v.triangle,
            };
        }
    }
}
