/*
 * Draws a jittering lightning bolt with a LineRenderer, from this object raised by yOffset to
 * endPos. At most once per interval seconds, Update rebuilds the point list by recursive midpoint
 * displacement and copies it into the renderer. Nothing is rebuilt while time is paused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game.mono.fx
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(LineRenderer))]
    public abstract class Lighten_Dll : MonoBehaviour
    {
        public float interval;

        //详细程度(最小值0.1f)
        public float detail = 0.1f;

        //偏移范围
        public float displacement = 1.5f;

        //纵坐标偏移值
        public float yOffset = 0f;

        private LineRenderer _lineRender;

        //存储折线顶点坐标数据
        private List<Vector3> _linePosList;

        //导弹到达位置
        public Vector3 endPos { get; set; }


        public Transform endPosition;
        public bool fixMode;
        private float _updateTime;

        protected void Awake()
        {
            _lineRender = GetComponent<LineRenderer>();
            _linePosList = new List<Vector3>();
        }

        // Update is called once per frame
        protected void Update()
        {
            // A positive floor is needed because the recursion stops only once the halved
            // displacement drops below detail.
            if (detail < 0.1f)
                detail = 0.1f;
            _linePosList.Clear();
            // In edit mode with no endPosition assigned, the list is cleared but the renderer
            // keeps its previous points.
            if (!Application.isPlaying && !endPosition)
            {
                return;
            }
            float now = Time.time;
            if (now - _updateTime < interval)
                return;
            _updateTime = now;

            if (Time.timeScale > 0.00001F)
            {
                //=====================计算折线顶点========================
                Vector3 dst = dst_pos;
                Vector3 src = transform.position + Vector3.up * yOffset;

                collect_line_pos(src, dst, displacement);
                // collect_line_pos adds only segment start points, so the end point is appended
                // here.
                _linePosList.Add(dst);

                //=====================添加折线顶点========================
                _lineRender.positionCount = _linePosList.Count;

                for (int i = 0, imax = _linePosList.Count; i < imax; ++i)
                {
                    _lineRender.SetPosition(i, _linePosList[i]);
                }
            }
        }

        //导弹目标点
        Vector3 dst_pos
        {
            get { return endPos; }
        }

        /// <summary>
        /// Splits the segment at a randomly shifted midpoint, moving each axis by up to half of
        /// displace in either direction, and halves displace at each level. With displacement 1.5
        /// and detail 0.1, splits happen at 1.5, 0.75, 0.375 and 0.1875, which gives 16 segments
        /// and 17 positions.
        /// </summary>
        void collect_line_pos(Vector3 startPos, Vector3 destPos, float displace)
        {
            if (displace < detail)
            {
                _linePosList.Add(startPos);
            }
            else
            {
                Vector3 tempmidPos = default(Vector3);
                for (int i = 0; i < 3; ++i)
                {
                    float mid = (startPos[i] + destPos[i]) * 0.5f; //计算起点到终点的中间点
                    mid += (Random.value - .5f) * displace; //分别在xyz轴上随机偏移
                    tempmidPos[i] = mid;
                }
                collect_line_pos(startPos, tempmidPos, displace * 0.5f);
                collect_line_pos(tempmidPos, destPos, displace * 0.5f);
            }
        }
    }
}
