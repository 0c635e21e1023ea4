/*
 * Test components for overlap checks between shapes and a shield. On each Update, TestShield asks
 * its target shape component whether it hits the shield and logs the result. Every shape subclass
 * builds a fresh value from its current transform and fields, then passes it to a freshly built
 * ShapeShield to test, so moving or editing an object takes effect on the next frame.
 */
using pure.utils.mathTools;
using UnityEngine.Events;

namespace mono.test.shape
{
    /// <summary>
    /// 形状
    /// </summary>
    public abstract class TestShapeBase :UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Implementations return whether this shape overlaps the shape built by the given shield.
        /// </summary>
        public abstract bool Hit(TestShield shild);
    }
    
    /// <summary>
    /// 圆
    /// </summary>
    public class TestShapeCircle:TestShapeBase
    {
        public float radius;

        public override bool Hit(TestShield shild)
        {
            return shild.GetShape().Hit(get_shape());
        }

        /// <summary>
        /// The circle is built from world position and radius only; the transform's rotation is not
        /// used.
        /// </summary>
        private ShapeCircle get_shape()
        {
            return new ShapeCircle()
            {
                position                    = this.transform.position,
                radius                      = this.radius,
            };
        }
    }

    /// <summary>
    /// 扇形
    /// </summary>
    public class TestShapeSector:TestShapeBase
    {
        public float              radius          = 0.5f;
        public float              degree          = 180;
        
        public override bool Hit(TestShield shild)
        {
            return shild.GetShape().Hit(get_shape());
        }
        
        /// <summary>
        /// angle takes degree as it is set, and orient takes the world yaw from eulerAngles.y; both
        /// are in degrees, as Unity reports them.
        /// </summary>
        private ShapeSector get_shape()
        {
            return new ShapeSector()
            {
                position                    = this.transform.position,
                radius                      = this.radius,
                angle                       = this.degree,
                orient                      = this.transform.rotation.eulerAngles.y
            };
        }
    }

    /// <summary>
    /// 段形
    /// </summary>
    public class TestShapeSegment:TestShapeBase
    {
        public float        length      = 0.5f;
        public float        thinkness   = 0.2f;

        public override bool Hit(TestShield shild)
        {
            return shild.GetShape().Hit(get_shape());
        }

        /// <summary>
        /// Direction comes from the transform's forward vector, and the thinkness field supplies
        /// thickness.
        /// </summary>
        private ShapeSegment get_shape()
        {
            return new ShapeSegment()
            {
                position                        = this.transform.position,
                forward                         = this.transform.forward,
                length                          = this.length,
                thickness                       = this.thinkness,
            };
        }
    }
    
    /// <summary>
    /// 探测器
    /// </summary>
    public class TestShield:UnityEngine.MonoBehaviour
    {
        public float                    width        = 1;
        public float                    distance     = 1;
        
        public TestShapeBase            target;
        public void Update()
        {
            // With no target, Update returns before building any shape, so nothing is logged.
            if( target == null )
            {
                return;
            }

            bool ret                     = target.Hit(this);
            UnityEngine.Debug.Log( string.Format("hit: {0}", ret ));
        }

        /// <summary>
        /// orient is the world yaw in degrees; width and distance are copied directly from the
        /// inspector fields.
        /// </summary>
        public ShapeShield GetShape()
        {
            return new ShapeShield()
            {
                orient                      = this.transform.rotation.eulerAngles.y,
                position                    = this.transform.position,
                width                       = this.width,
                distance                    = this.distance,
            };
        }
    }
}
