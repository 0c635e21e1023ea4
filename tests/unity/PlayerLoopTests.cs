using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using mono.ui.elements;
using mono.ui.utils;
using pure.ticker;
using pure.ui;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using XLua;
using Xunit;

namespace tests.unity
{
    // the stand-in player loop is static: these tests run one after another
    [Collection("UnityPlayerLoop")]
    public class PlayerLoopTests
    {
        // hotfix's movie player (pure's PMoviePlayer_Dll) as a UI prefab holds it: Awake hides the image,
        // Play's coroutine shows it once the video is prepared and playing, Update copies the video's
        // picture, and half a second after the clip's end the Lua listener hears the object's name.
        [Fact]
        public void MoviePlayerShowsTheVideoThenTellsLuaItEnded()
        {
            PlayerLoopStandIn.Reset();
            using var lua = new LuaEnv();
            var movie = new GameObject("intro").AddComponent<UIMoviePlayer>();
            var image = movie.GetComponent<RawImage>();
            Assert.False(image.enabled);
            movie.AddListener(lua.DoString<LuaFunction>("return function(name) ended = name end"));

            movie.Play();
            Assert.False(image.enabled);
            PlayerLoopStandIn.Step();
            Assert.True(image.enabled);
            Assert.Null(image.texture);
            PlayerLoopStandIn.Step();
            Assert.Same(movie.GetComponent<VideoPlayer>().texture, image.texture);

            PlayerLoopStandIn.Step();
            PlayerLoopStandIn.Step(0.3f);
            Assert.Null(lua.Global.Get<string>("ended"));
            PlayerLoopStandIn.Step(0.3f);
            Assert.Equal("intro", lua.Global.Get<string>("ended"));
        }

        // the project's UITween (pure's UITween_Dll) on a panel: Start caches its look, OnEnable with playOnAwake
        // fades the CanvasGroup from its alpha to the data's value as TickerCenter's behaviour ticks the frames
        // (tweens run on the system clock), isPlaying ends with the group, and OnDisable puts the cached alpha back.
        [Fact]
        public void UITweenFadesOnEnableAndRestoresOnDisable()
        {
            PlayerLoopStandIn.Reset();
            // Reset destroys the long-lived object that holds TickerCenter's frame driver once per process
            RuntimeHelpers.RunClassConstructor(typeof(TickerCenter).TypeHandle);
            var driver = typeof(TickerCenter).GetNestedType("ticker", BindingFlags.NonPublic);
            if (Object.FindObjectsOfType(driver).Length == 0) GameObjectUtils.longLiveObject.AddComponent(driver);
            var go = new GameObject("panel", typeof(RectTransform), typeof(CanvasGroup));
            var group = go.GetComponent<CanvasGroup>();
            var tween = go.AddComponent<UITween>();
            tween.datas = new[] { new UITweenData { parameter = UITweenParameter.Alpha, value = 0.5f } };
            tween.duration = 0.2f;
            tween.playOnAwake = true;
            PlayerLoopStandIn.Step();
            go.SetActive(false);
            go.SetActive(true);
            var seen = new List<float>();
            for (int i = 0; i < 200 && tween.isPlaying; i++)
            {
                Thread.Sleep(5);
                PlayerLoopStandIn.Step();
                seen.Add(group.alpha);
            }
            Assert.False(tween.isPlaying);
            Assert.Contains(seen, a => a > 0.5f && a < 1f);
            Assert.Equal(0.5f, group.alpha);
            go.SetActive(false);
            Assert.Equal(1f, group.alpha);
        }
    }

    [Collection("UnityPlayerLoop")]
    public class UnityMathTests
    {
        [Fact]
        public void QuaternionRotatesAndEulerRoundTrips()
        {
            Vector3 v = Quaternion.Euler(0, 90, 0) * Vector3.forward;
            Assert.True((v - Vector3.right).magnitude < 1e-5f);
            Vector3 e = Quaternion.Euler(30, 45, 60).eulerAngles;
            Assert.True((e - new Vector3(30, 45, 60)).magnitude < 1e-3f, e.ToString());
            Quaternion look = Quaternion.LookRotation(Vector3.left);
            Assert.True((look * Vector3.forward - Vector3.left).magnitude < 1e-5f);
        }

        [Fact]
        public void TransformWorldAndLocalAgree()
        {
            PlayerLoopStandIn.Reset();
            var parent = new GameObject("p").transform;
            parent.position = new Vector3(10, 0, 0);
            parent.rotation = Quaternion.Euler(0, 90, 0);
            parent.localScale = new Vector3(2, 2, 2);
            var child = new GameObject("c").transform;
            child.SetParent(parent, false);
            child.localPosition = new Vector3(0, 0, 1);
            Assert.True((child.position - new Vector3(12, 0, 0)).magnitude < 1e-4f, child.position.ToString());
            Assert.True((parent.InverseTransformPoint(child.position) - child.localPosition).magnitude < 1e-4f);
            Assert.True((parent.localToWorldMatrix.MultiplyPoint(child.localPosition) - child.position).magnitude < 1e-4f);
            child.SetParent(null, true);
            Assert.True((child.position - new Vector3(12, 0, 0)).magnitude < 1e-4f);
            Assert.True((child.lossyScale - new Vector3(2, 2, 2)).magnitude < 1e-4f);
        }
    }
}
