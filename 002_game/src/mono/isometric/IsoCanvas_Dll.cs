/*
 * Stretches and positions a canvas of isometric graphics according to the camera setting. On
 * enable it gathers the child IsoGraphics if none were assigned. It also stretches local z by 1 /
 * direction.y of the camera vector (0, height, distance). OnSceneStart initializes every child
 * with the setting's render area. Each Tick moves the canvas, unless the mode is Fix, and then
 * ticks every child with the render area. Nothing happens while no setting is assigned.
 */
using game.cam;
using game.mono.interfaces;
using game.mono.manager;
using game.mono.mono;
using pure;
using pure.utils.color;
using UnityEngine;

namespace game.mono.isometric
{
    public abstract class IsoCanvas_Dll : TickableMono, IAwaker
    {
        public int pixelPerUnits
        {
            get
            {
                if (setting) return setting.pixelPerUnit;
                else return 65;
            }
        }

        public float scalez { get; private set; } = 1;
        public enum PositionMode
        {
            Fix, SceneSize, Boundary
        }

        public IsoCameraSetting_Dll setting;

        [SerializeField] private IsoGraphics[] _children;

        public IsoGraphics[] children
        {
            get => _children;
            set => _children = value;
        }

        public PositionMode mode = PositionMode.Fix;

        public Rect boundary = new Rect();
        public Vector2 pixelSize = new Vector2();

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_children==null||_children.Length==0)
            {
                _children = GetComponentsInChildren<IsoGraphics>();
            }

            set_distorsion();
        }

        public void OnSceneStart()
        {
            if (_children == null) return ;
            if (!setting) return ;
            Rect rect = setting.renderArea;
            for (int i = 0; i < _children.Length; i++)
            {
                _children[i].Initialize(rect);
            }
        }

        void clear_distorsion()
        {
            transform.localScale = Vector3.one;
        }

        void set_distorsion()
        {
            if (!setting) return ;
            IsoCamData_Dll data = setting.data;
            Vector3 direction = new Vector3(0, data.height, data.distance).normalized;
            Vector3 scale = Vector3.one;
            // Example: height 10 and distance 10 give direction.y ≈ 0.707, so z is scaled by about
            // 1.414.
            scale.z = 1f / direction.y; 
            transform.localScale = scale;
            scalez = scale.z;
        }

        public override void Tick(double now)
        {
            if (!setting) return ;
            update_position();
            if (_children != null)
            {
                Rect max = setting.renderArea;
                for (int i = 0; i < _children.Length; i++)
                {
                    IsoGraphics graph = _children[i];
                    graph.Tick(max);
                }
            }
        }

        void update_position()
        {
            if (!setting) return ;
            if (mode == PositionMode.Fix) return;
            Rect real = mode == PositionMode.SceneSize ? new Rect(Vector2.zero, setting.sceneSize) : boundary;
            // Pixel rects are converted to world units by dividing by pixels-per-unit. Their
            // heights are also multiplied by scalez to match the stretched z axis.
            float bias = 1f / pixelPerUnits;
            real.position *= bias;
            real.size *= bias;
            real.height *= scalez; 
            Rect max = setting.renderArea;
            Vector2 size = pixelSize * bias;
            size.y *= scalez; 
            Vector2 step = Vector2.zero;
            // step is how far the render area has moved through the slack it has inside real: 0 at
            // real's start and 1 at its end. At 0 the canvas starts at real.x; at 1 it ends at
            // real.xMax, because max.x + max.width equals real.xMax there.
            step.x = (max.x - real.x) / (real.width - max.width);
            step.y = (max.y - real.y) / (real.height - max.height);
            Vector2 p = new Vector2(max.x - step.x * (size.x - max.width), max.y - step.y * (size.y - max.height));
            if (p.x < real.x) p.x = real.x;
            if (p.y < real.y) p.y = real.y;
            if (p.x + size.x > real.xMax) p.x = real.xMax - size.x;
            if (p.y + size.y > real.yMax) p.y = real.yMax - size.y;
            
            Vector3 pos = transform.position;
            pos.x = p.x;
            // The rect's y axis maps to world z, since the canvas lies on the ground plane.
            pos.z = p.y;
            transform.position = pos;
        }
    }
}
