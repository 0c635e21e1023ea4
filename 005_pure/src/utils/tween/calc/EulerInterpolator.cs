using UnityEngine;

namespace pure.utils.tween.calc
{
    /// <summary>
    /// Blends Euler angles per axis along the shorter way round: from 350 to 10 it passes 0, not
    /// 180.
    /// </summary>
    public class EulerInterpolator : Interpolator<Vector3>
    {
        internal static readonly EulerInterpolator instance = new EulerInterpolator();

        public override Vector3 Add(Vector3 lhs, Vector3 rhs)
        {
            return lhs + rhs;
        }

        public override Vector3 Interpolate(Vector3 startValue, Vector3 endValue, float time)
        {
            return new Vector3(
                startValue.x + Mathf.DeltaAngle(startValue.x, endValue.x) * time,
                startValue.y + Mathf.DeltaAngle(startValue.y, endValue.y) * time,
                startValue.z + Mathf.DeltaAngle(startValue.z, endValue.z) * time);
        }
    }
}
