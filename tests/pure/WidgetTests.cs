using System.Linq;
using System.Reflection;
using mono.ui.elements;
using mono.ui.so;
using pure.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace tests.pure
{
    [Collection("UnityPlayerLoop")]
    public class WidgetTests
    {
        // turning on a toggle below the selected one changes the selection, so the group reports it
        [Fact]
        public void ToggleGroupReportsSelectingALowerToggle()
        {
            PlayerLoopStandIn.Reset();
            var group = new GameObject("group", typeof(RectTransform)).AddComponent<ToggleGroup>();
            var first = new GameObject("first", typeof(RectTransform)).AddComponent<PToggle>();
            var second = new GameObject("second", typeof(RectTransform)).AddComponent<PToggle>();
            first.group = group;
            second.group = group;
            second.isOn = true;
            var changes = 0;
            group.AddListener(n => changes++);
            first.isOn = true;
            Assert.Equal(1, changes);
        }

        // a group switched off and on again while its toggles stay enabled still takes their clicks
        [Fact]
        public void ToggleGroupReenabledKeepsItsToggles()
        {
            PlayerLoopStandIn.Reset();
            var group = new GameObject("group", typeof(RectTransform)).AddComponent<ToggleGroup>();
            var first = new GameObject("first", typeof(RectTransform)).AddComponent<PToggle>();
            var second = new GameObject("second", typeof(RectTransform)).AddComponent<PToggle>();
            first.group = group;
            second.group = group;
            group.enabled = false;
            group.enabled = true;
            second.OnPointerClick(new PointerEventData(null) { button = PointerEventData.InputButton.Left });
            Assert.True(second.isOn);
            Assert.False(first.isOn);
        }

        // a coloured text that fits its rect is shown whole, not cut to "a..."
        [Fact]
        public void EllipsisKeepsColouredTextThatFits()
        {
            PlayerLoopStandIn.Reset();
            var text = new GameObject("label", typeof(RectTransform)).AddComponent<PText>();
            ((RectTransform)text.transform).sizeDelta = new Vector2(200, 30);
            text.font = new Font();
            text.useEllipsis = true;
            text.text = "<color=red>abc</color>";
            text.Rebuild(CanvasUpdate.PreRender);
            Assert.Equal(3, text.cachedTextGenerator.characterCountVisible);
        }

        // hiding a number field while it counts up char by char leaves it on the value it was given
        [Fact]
        public void NumberFieldHiddenMidTweenKeepsItsValue()
        {
            PlayerLoopStandIn.Reset();
            var go = new GameObject("gold", typeof(RectTransform));
            var field = go.AddComponent<NumberField>();
            field.changeMode = NumberField_Dll.NumberChangeMode.CharByChar;
            field.value = 100;
            for (var i = 0; i < 4; i++) PlayerLoopStandIn.Step();
            go.SetActive(false);
            Assert.Equal(100, field.value);
        }

        // a number field showing 0 with the separator on (the default) lays out one digit, not an empty text
        [Fact]
        public void NumberFieldShowsZeroWithSeparator()
        {
            PlayerLoopStandIn.Reset();
            var canvas = new GameObject("canvas", typeof(RectTransform)).AddComponent<Canvas>();
            var go = new GameObject("gold", typeof(RectTransform));
            go.transform.SetParent(canvas.transform, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(100, 20);
            var digits = new SpriteCollection();
            digits.sprites = new[] { new SpriteInfo { key = "0", sprite = Sprite.Create(new Texture2D(10, 20), new Rect(0, 0, 10, 20), Vector2.zero, 100, 0, SpriteMeshType.Tight, Vector4.zero) } };
            var field = go.AddComponent<NumberField>();
            field.supportChars = "0";
            field.asset = digits;
            PlayerLoopStandIn.Step();
            Assert.Equal(10f, LayoutUtility.GetPreferredWidth((RectTransform)go.transform));
        }

        // a pixel-disperse image made twice as wide spreads its cells over the new width
        [Fact]
        public void PixelDisperImageFollowsAResize()
        {
            PlayerLoopStandIn.Reset();
            var canvas = new GameObject("canvas", typeof(RectTransform)).AddComponent<Canvas>();
            var go = new GameObject("image", typeof(RectTransform));
            go.transform.SetParent(canvas.transform, false);
            var rt = (RectTransform)go.transform;
            rt.sizeDelta = new Vector2(100, 100);
            var image = go.AddComponent<PixelDisperImage>();
            image.preserveAspect = false;
            image.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero, 100, 0, SpriteMeshType.Tight, Vector4.zero);
            PlayerLoopStandIn.Step();
            rt.sizeDelta = new Vector2(200, 100);
            PlayerLoopStandIn.Step();
            var mesh = (Mesh)typeof(Graphic).GetProperty("workerMesh", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Equal(100f, mesh.vertices.Max(v => v.x));
        }

        // a pixel-disperse image on a canvas that passes normals and tangents keeps them and adds its uv channels
        [Fact]
        public void PixelDisperImageKeepsTheCanvasChannels()
        {
            PlayerLoopStandIn.Reset();
            var canvas = new GameObject("canvas", typeof(RectTransform)).AddComponent<Canvas>();
            canvas.additionalShaderChannels = AdditionalCanvasShaderChannels.Normal | AdditionalCanvasShaderChannels.Tangent;
            var go = new GameObject("image", typeof(RectTransform));
            go.transform.SetParent(canvas.transform, false);
            go.AddComponent<PixelDisperImage>();
            Assert.Equal(AdditionalCanvasShaderChannels.Normal | AdditionalCanvasShaderChannels.Tangent
                | AdditionalCanvasShaderChannels.TexCoord1 | AdditionalCanvasShaderChannels.TexCoord2, canvas.additionalShaderChannels);
        }

        // a pixel-disperse image of a sprite cut from a sheet asks its layout for the sprite's size
        [Fact]
        public void PixelDisperImageLayoutSizeIsItsSprite()
        {
            PlayerLoopStandIn.Reset();
            var canvas = new GameObject("canvas", typeof(RectTransform)).AddComponent<Canvas>();
            var go = new GameObject("image", typeof(RectTransform));
            go.transform.SetParent(canvas.transform, false);
            var image = go.AddComponent<PixelDisperImage>();
            image.sprite = Sprite.Create(new Texture2D(256, 256), new Rect(64, 0, 48, 32), Vector2.zero, 100, 0, SpriteMeshType.Tight, Vector4.zero);
            Assert.Equal(48f, LayoutUtility.GetPreferredWidth((RectTransform)go.transform));
            Assert.Equal(32f, LayoutUtility.GetPreferredHeight((RectTransform)go.transform));
        }
    }
}
