/*
 * Builds a UITabNavigator from a prefab Tab that carries a label Text. It checks that the default
 * labels give way to those in a comma-separated list, and that a left click on a tab calls its Lua
 * listener with the tab's name. make resets PlayerLoopStandIn and the long-life GameObject pool
 * before each build.
 */
using mono.ui.controls;
using mono.ui.elements;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;
using Xunit;

namespace tests.pure
{
    [Collection("UnityPlayerLoop")]
    public class TabTests
    {
        // hotfix's UITabNavigator builds one Tab (with its label Text) per label from its prefab
        static UITabNavigator make()
        {
            PlayerLoopStandIn.Reset();
            GameObjectPool.ClearPool(LifeMode.LongLife);
            var prefab = new GameObject("tab", typeof(RectTransform));
            var label = new GameObject("label", typeof(RectTransform)).AddComponent<Text>();
            label.transform.SetParent(prefab.transform, false);
            prefab.AddComponent<Tab>().targetText = label;
            var go = new GameObject("tabs", typeof(RectTransform));
            // The navigator is added while its object is inactive, so prefab is set before its
            // Awake and OnEnable run on activation.
            go.SetActive(false);
            var nav = go.AddComponent<UITabNavigator>();
            nav.prefab = prefab;
            go.SetActive(true);
            // One frame lets the navigator create its tabs, after which GetUI(0) already shows the
            // default Tab_0.
            PlayerLoopStandIn.Step();
            return nav;
        }

        [Fact]
        public void NewLabelsAreShown()
        {
            var nav = make();
            Assert.Equal("Tab_0", nav.GetUI(0).targetText.text);
            // Three labels are given, the third the same as the default name. The next frame is
            // what makes the new texts appear.
            nav.SetValue("Bag,Gear,Tab_2");
            PlayerLoopStandIn.Step();
            Assert.Equal("Bag", nav.GetUI(0).targetText.text);
            Assert.Equal("Gear", nav.GetUI(1).targetText.text);
        }

        [Fact]
        public void ClickingATabCallsItsLuaListener()
        {
            var tab = make().GetUI(1);
            using var lua = new LuaEnv();
            tab.AddListener(lua.DoString<LuaFunction>("return function(name) clicked = name end"));
            // Only the button is set on the event; the listener must receive the clicked tab's own
            // name.
            tab.OnPointerClick(new PointerEventData(null) { button = PointerEventData.InputButton.Left });
            Assert.Equal(tab.name, lua.Global.Get<string>("clicked"));
        }
    }
}
