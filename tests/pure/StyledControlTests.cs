/*
 * Checks styled UI controls built in code. Each test resets the shared frame loop, and the pooled
 * tests also empty the long-life pool. Controls are built inactive through make, then activated
 * and stepped frame by frame before their drawn children are read. The combobox prefabs hold a
 * PDropdown whose template contains content and an item carrying the pure.ui.PDropDownItem
 * component. One test puts a sprite into an asset catalogue entry by reflection, so that an image
 * path can resolve to that exact sprite.
 */
using System.Collections.Generic;
using System.Reflection;
using mono.ui.controls;
using mono.ui.elements;
using mono.ui.hud;
using pure.assetdb;
using pure.ui;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests.pure
{
    /// <summary>
    /// Tests in this collection do not run in parallel with others sharing the static frame loop.
    /// </summary>
    [Collection("UnityPlayerLoop")]
    public class StyledControlTests
    {
        /// <summary>
        /// Emptying the LongLife pool keeps instances drawn by earlier tests from being reused
        /// here.
        /// </summary>
        static void reset()
        {
            PlayerLoopStandIn.Reset();
            GameObjectPool.ClearPool(LifeMode.LongLife);
        }

        // a UICore control, inactive, that draws its prefab once enabled
        static T make<T>(GameObject prefab) where T : UICore
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            // The object is made inactive before AddComponent, so the control's enable logic runs
            // only once the test activates it, after prefab is set.
            go.SetActive(false);
            var ui = go.AddComponent<T>();
            ui.prefab = prefab;
            return ui;
        }

        // a star row in a layout group before its active sprite is set
        [Fact]
        public void StarWithoutSpriteReportsNoLayoutSize()
        {
            PlayerLoopStandIn.Reset();
            var star = new GameObject("stars", typeof(RectTransform)).AddComponent<Star>();
            // With Assign mode and no sprite, the layout pass must still give a height of 0
            // instead of failing.
            star.alignMode = PStar_Dll.AlignMode.Assign;
            // These are the two calculations a layout group makes before it reads preferredHeight.
            star.CalculateLayoutInputHorizontal();
            star.CalculateLayoutInputVertical();
            Assert.Equal(0f, star.preferredHeight);
        }

        // a 3D text whose Animation has no clip still enables and plays without an error
        [Fact]
        public void Text3DWithoutClipEnablesAndPlays()
        {
            PlayerLoopStandIn.Reset();
            var errors = new List<string>();
            // Only exceptions are collected; warnings and other log types do not fail the test.
            Application.LogCallback log = (msg, stack, type) => { if (type == LogType.Exception) errors.Add(msg); };
            Application.logMessageReceived += log;
            try
            {
                var text = new GameObject("damage").AddComponent<Text3D>();
                text.Play();
                PlayerLoopStandIn.Step();
                Assert.Empty(errors);
            }
            finally
            {
                // Removing the handler in finally keeps a failed assert from leaving it on the
                // static event.
                Application.logMessageReceived -= log;
            }
        }

        // a rowCount change redraws the layout; the drop-down list keeps the template's width
        [Fact]
        public void ComboboxRedrawKeepsTemplateWidth()
        {
            reset();
            var prefab = new GameObject("combo", typeof(RectTransform));
            var dropdown = prefab.AddComponent<PDropdown>();
            var template = (RectTransform)new GameObject("template", typeof(RectTransform)).transform;
            template.SetParent(prefab.transform, false);
            // This width of 100 is the one the redraw must leave unchanged.
            template.sizeDelta = new Vector2(100, 50);
            var content = new GameObject("content", typeof(RectTransform));
            content.transform.SetParent(template, false);
            var item = new GameObject("item", typeof(RectTransform));
            item.transform.SetParent(content.transform, false);
            // The item component type is looked up by full name in the assembly that holds
            // PDropDown_Dll.
            item.AddComponent(typeof(PDropDown_Dll).Assembly.GetType("pure.ui.PDropDownItem"));
            dropdown.template = template;
            var combo = make<UICombobox>(prefab);
            combo.gameObject.SetActive(true);
            // The first frame draws the prefab; the rowCount change then needs a second Step to
            // redraw.
            PlayerLoopStandIn.Step();
            combo.rowCount = 5;
            PlayerLoopStandIn.Step();
            // The template is read from the PDropdown drawn under the control, not from the
            // prefab.
            Assert.Equal(100f, combo.GetComponentInChildren<PDropdown>().template.sizeDelta.x);
        }

        /// <summary>
        /// This data item gives both a label and an image path, and the path matches the catalogue
        /// entry added in the next test.
        /// </summary>
        class ImageItem : ILabelData, IImageData
        {
            public string GetLabel() => "Sword";
            public string GetImage() => "Assets/Res/Icon/sword.png";
        }

        // an item with a label and an image keeps its label and shows the catalogue's sprite
        [Fact]
        public void ComboboxItemKeepsLabelAndShowsImage()
        {
            reset();
            var db = new AssetDB();
            var asset = new Asset_Sprite { file = "Assets/Res/Icon/sword.png" };
            db.Add(AssetType.Sprite, asset);
            // MakeCurrent makes db the catalogue used when the combobox resolves image paths.
            db.MakeCurrent();
            // the stand-in bundles hold no sprites, so the catalogue entry is given its loaded sprite
            var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero, 100, 0, SpriteMeshType.Tight, Vector4.zero);
            // nativeAsset is non-public, so it is set by reflection on the UnityAsset<Sprite>
            // base.
            typeof(UnityAsset<Sprite>).GetProperty("nativeAsset", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(asset, sprite);
            var prefab = new GameObject("combo", typeof(RectTransform));
            var dropdown = prefab.AddComponent<PDropdown>();
            var template = (RectTransform)new GameObject("template", typeof(RectTransform)).transform;
            template.SetParent(prefab.transform, false);
            var content = new GameObject("content", typeof(RectTransform));
            content.transform.SetParent(template, false);
            var item = new GameObject("item", typeof(RectTransform));
            item.transform.SetParent(content.transform, false);
            item.AddComponent(typeof(PDropDown_Dll).Assembly.GetType("pure.ui.PDropDownItem"));
            dropdown.template = template;
            var combo = make<UICombobox>(prefab);
            // The datas are set before activation, so the first draw builds the options from them.
            combo.datas = new object[] { new ImageItem() };
            combo.gameObject.SetActive(true);
            PlayerLoopStandIn.Step();
            var option = combo.GetComponentInChildren<PDropdown>().options[0];
            Assert.Equal("Sword", option.text);
            // Assert.Same requires the very sprite object given to the catalogue entry, not a
            // copy.
            Assert.Same(sprite, option.image);
        }

        // a stored range above the prefab slider's value: binding keeps the stored value
        [Fact]
        public void SliderStyleKeepsStoredValue()
        {
            reset();
            var prefab = new GameObject("slider", typeof(RectTransform), typeof(Slider));
            var slider = make<UISlider>(prefab);
            ((IRangeField<float>)slider).SetRange(3, 10);
            slider.value = 5;
            slider.gameObject.SetActive(true);
            PlayerLoopStandIn.Step();
            Assert.Equal(5f, slider.value);
            // Both the control and its drawn Slider must hold 5.
            Assert.Equal(5f, slider.GetComponentInChildren<Slider>().value);
        }
    }
}
