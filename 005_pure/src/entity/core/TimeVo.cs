/*
 * Plain value bundle of time, frame count and deltas, copied on assignment.
 */
namespace pure.entity.core
{
    public struct TimeVo
    {
        public double time;
        public long frame;
        public double delta;
        public double unscaledDelta;
        public double stime;
        public double sdelta;
    }
}
