/*
 * Lua-callable command that shows a speech bubble over a model entity until a deadline on the
 * entity's clock. It resolves the prefab path and the word text, and drops the command if either
 * is empty or the deadline has already passed.
 */
using System;
using game.ai.entity;
using game.manager;
using pure.lang;
using pure.lua;
using pure.stateMachine.interfaces;
using pure.utils.color;
using pure.utils.mathTools;
using XLua;

namespace game.ai.client
{
    [LuaCallCSharp]
    [GCOptimize]
    [LuaNameSpace]
    public struct Action_SpeakBubble
    {
        public long id;

        public int color;

        public int word;

        public int font; //给脚本设置fontSize用的

        public HashCode prefab;

        public double duetime;

        public void Execute()
        {
            var en = EntityManager.Find<IModelEntity>(id);
            if (en == null) return;
            double now = en.time.time;
            if (now >= duetime) return;
            string pref = pure.assetdb.PrefabLoader.GuidToPath(prefab);
            if (String.IsNullOrEmpty(pref)) return;
            var str = UILangManager.GetWord(word);
            if (String.IsNullOrEmpty(str)) return;
            // The bubble lasts only the remaining time: duetime 12.5 with now 10.0 gives a
            // duration of 2.5.
            var bub = new SpeakBubble
            {
                content = str,
                prefab = pref,
                fontSize = font,
                color = ColorUtils.IntToColor(color),
                duration = (float) (duetime - now)
            };
            en.Attach(bub);
        }
    }
}
