/*
 * Every frame, in edit mode too, it adds this object's position and yaw to a scratch effect,
 * stamped with the current system time, and then ticks the effect to that same time.
 */
using game.mono.fx;
using game.mono.mono;
using pure.ticker;
using pure.utils.task;
using UnityEngine;

namespace mono.test
{
    /// <summary>
    /// 划动效果测试
    /// </summary>
    [ExecuteInEditMode]
    public class TestScratch : MonoBehaviour
    {
        public Scratch_Dll scratch;

        protected void Update()
        {
            if( scratch )
            {
                double time_pass     = SystemTime.GetTime();
                scratch.AddPoint( time_pass, this.transform.position,  this.transform.eulerAngles.y);
                scratch.Tick( time_pass );
            }
        }
    }
}
