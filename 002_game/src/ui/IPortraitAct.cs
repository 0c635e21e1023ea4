/*
 * Starts, stops and disposes an action on a model within a world transform.
 */
using UnityEngine;

namespace game.ui
{

    // 卡牌动作接口
    public interface IPortraitAct
    {
        void StartAction(GameObject model, Transform world);
        void StopAction();
        void Dispose();
    }
}
