/*
 * Each time it is enabled, finds every loaded Camera and writes them all to the log in one
 * message, each as its index followed by the camera. Nothing is placed between entries, so the
 * entries run together on one line.
 */
using game.mono.shadow;
using UnityEngine;

namespace mono.screen
{
    /// <summary>
    /// 阴影投射景深查找,阴影接受的深度会出现问题.具体映现在脸部阴影
    /// 原因: 已知 AREA中的阴影投射器会产生主相机, 有主摄像机的时候的opaquetexture中会没有阴影时的效果
    ///      在撤销阴影投射器进行
    /// </summary>
    public class CameraFinder :MonoBehaviour
    {
        protected void OnEnable()
        {
            
            var list            = Object.FindObjectsOfType(typeof(Camera) );
            var sb              = new System.Text.StringBuilder();
            for(int i = 0; i < list.Length;i++)
            {
                sb.AppendFormat( "{0} {1}", i, list[i] );
            }

            Debug.Log( sb);
        }
    }
}
