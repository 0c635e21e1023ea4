using game.mono.screen;
using UnityEngine;

namespace game.mono.screen
{
    /// <inheritdoc />
    /// <summary>
    /// 卡通渲染的轮廓效果
    /// </summary>
    public abstract class PostFx_CatoonOutline_Dll : PostFxBase
    {

    }
}
