using System;

namespace pure.utils.timeScale
{
    /// <summary>
    /// 时间标尺：每种 TimeScaleType 一个倍率（动作、飞行子弹）。GetScale 取所给类型倍率之积，
    /// CalcTime 把两次调用之间经过的时间按该倍率折算后累加。
    /// </summary>
    [Serializable]
    public struct TimeScale : IEquatable<TimeScale>
    {
        public float animation;
        public float bulletFly;

        public static readonly TimeScale one = new TimeScale(1f, 1f);

        public TimeScale(float animation, float bulletFly)
        {
            this.animation = animation;
            this.bulletFly = bulletFly;
        }

        /// <summary>
        /// The product of the scales of every type set in the flags; no flag gives 1.
        /// </summary>
        public float GetScale(TimeScaleType type)
        {
            var s = 1f;
            if ((type & TimeScaleType.Animation) != 0) s *= animation;
            if ((type & TimeScaleType.BulletFly) != 0) s *= bulletFly;
            return s;
        }

        /// <summary>
        /// A copy with the scale of every type set in the flags replaced by value.
        /// </summary>
        public TimeScale SetScale(TimeScaleType type, float value)
        {
            var r = this;
            if ((type & TimeScaleType.Animation) != 0) r.animation = value;
            if ((type & TimeScaleType.BulletFly) != 0) r.bulletFly = value;
            return r;
        }

        /// <summary>
        /// The scaled time since prev, which becomes now; pass accumulates it. A prev of 0 or less
        /// means the first call: it only records now and returns 0.
        /// </summary>
        public double CalcTime(double now, TimeScaleType type, ref double prev, ref double pass)
        {
            var delta = prev > 0 ? (now - prev) * GetScale(type) : 0;
            prev = now;
            pass += delta;
            return delta;
        }

        public void CalcTime(double now, TimeScaleType type, ref double prev, ref double pass, out float delta)
        {
            delta = (float) CalcTime(now, type, ref prev, ref pass);
        }

        public static TimeScale operator *(TimeScale lhs, TimeScale rhs)
        {
            return new TimeScale(lhs.animation * rhs.animation, lhs.bulletFly * rhs.bulletFly);
        }

        public static TimeScale operator *(TimeScale lhs, float rhs)
        {
            return new TimeScale(lhs.animation * rhs, lhs.bulletFly * rhs);
        }

        public bool Equals(TimeScale other)
        {
            return animation == other.animation && bulletFly == other.bulletFly;
        }

        public override bool Equals(object obj)
        {
            return obj is TimeScale && Equals((TimeScale) obj);
        }

        public override int GetHashCode()
        {
            return animation.GetHashCode() * 397 ^ bulletFly.GetHashCode();
        }

        public override string ToString()
        {
            return $"(animation:{animation}, bulletFly:{bulletFly})";
        }
    }
}
