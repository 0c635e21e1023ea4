/*
 * NPC function of type Panel, with an entry button asset marked ignorable and a sprite asset for
 * the panel header; the base useBackground decides its background from the Panel value.
 */
using game.ai.entity;
using pure.assetdb;
using pure.refactor.attributes;
using UnityEngine;


namespace game.mono.data.npc {
    public abstract class NpcFuncPanel_Dll : NpcFuncData {
        public override int funcType => (int) NpcFunc.Panel;

        /// <summary>
        /// 入口按钮样式
        /// </summary>
        [AssetPtr(typeof(GameObject), "入口按钮样式", ignorable = true)] public AssetPtr asset = new AssetPtr();

        /// <summary>
        /// 面板头设置
        /// </summary>
        [AssetPtr(typeof(Sprite), "面板头设置")] public AssetPtr title= new AssetPtr();
    }
}
