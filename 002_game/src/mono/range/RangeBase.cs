/*
 * Describes a spatial range, either a circle of radius around a center the caller passes in or an
 * event area, and answers random-position, containment and quadtree-rectangle queries for it.
 */
using game.mono.area;
using pure.utils.mathTools;
using UnityEngine;

namespace game.mono.range
{
	public abstract class RangeBase
	{
		public RangeMode mode;
		public EventArea_Dll area;
		public float radius = 0;

		public Vector3 GetRandomPosition(Vector3 center)
		{
			if (mode == RangeMode.Area && area)
			{
				return area.GetRandomPosition();
			}
			else
			{
				float angle = (360 * Random.value);
				var forward = VectorMath.Rotate(Vector3.forward, angle) * Random.value * radius;
				return center + forward;
			}
		}

		public bool InRange(Vector3 position, Vector3 center)
		{
			if (mode == RangeMode.Round)
			{
				// The comparison of squared distances is strict: with radius 2, a point exactly 2
				// away counts as outside.
				return (position - center).ToVec2().sqrMagnitude < radius.Sqr();
			}
			else return area && area.InRange(position);
		}

		public Rect GetQTreeDetectRect(Vector3 center)
		{
			if (mode == RangeMode.Round || !area)
			{
				// A square of side 2·radius around center; for example, radius 3 gives a 6×6 rect.
				var rect = new Rect(center.ToVec2() - Vector2.one * radius,
					Vector2.one * radius * 2);
				return rect;
			}
			else return area.bounds;
		}

		public virtual void DrawGizmo(Transform transform)
		{
			DrawGizmo(transform, Color.red);
		}

		public void DrawGizmo(Transform transform, Color color)
		{
		}
	}
}
