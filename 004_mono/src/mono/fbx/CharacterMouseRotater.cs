using UnityEngine;

namespace mono.fbx
{
    /// <summary>
    /// Rotates the object about Y while the left mouse button is dragged, one degree per pixel.
    /// </summary>
    public class CharacterMouseRotater : MonoBehaviour
    {
        //记录鼠标初始的x坐标
        float startx;
        /// <summary>
        /// Stays true from button down until button up, even if the cursor leaves the window.
        /// </summary>
        bool press = false;
        //记录当前物体已经旋转的角度的Y，方便在此基础之上叠加
        float startrotate;

        //每一帧，根据鼠标的按下情况旋转物体
        internal void Update()
        {
            //记录鼠标按下时的x初始坐标
            if (Input.GetMouseButtonDown(0))
            {
                // Drag distance is measured from this press point, not from the previous frame.
                startx = Input.mousePosition.x;
                press = true;
                //记录物体当前的Y的坐标值，在此基础上累加
                startrotate = transform.localEulerAngles.y;
            }
            // Checked after the press, so a press and release in the same frame leave press false.
            if (Input.GetMouseButtonUp(0))
            {
                press = false;
            }
            //如果鼠标按键是按下的状态的话
            if (press)
            {
                // Mouse pixels are used directly as degrees.
                float xasix = Input.mousePosition.x - startx;
                // C# keeps the sign of the left side, so a drag of 600 gives 240 and -600 gives
                // -240.
                xasix %= 360f;
                // X and Z are reset to zero, so any tilt on those axes is lost while dragging.
                transform.localEulerAngles = new Vector3(0, (xasix + startrotate), 0);
            }
        }
    }
}
