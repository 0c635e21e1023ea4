using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace tests.unity
{
    // the stand-in player loop is static: these tests run one after another
    [Collection("UnityPlayerLoop")]
    public class PlayerLoopTests
    {
        sealed class Probe : MonoBehaviour
        {
            public readonly List<string> calls = new List<string>();
            void Awake() => calls.Add("Awake");
            void OnEnable() => calls.Add("OnEnable");
            void Start()
            {
                calls.Add("Start");
                StartCoroutine(Routine());
            }
            void Update() => calls.Add("Update");
            void OnDisable() => calls.Add("OnDisable");
            void OnDestroy() => calls.Add("OnDestroy");

            IEnumerator Routine()
            {
                calls.Add("co:begin");
                yield return null;
                calls.Add("co:frame");
                yield return Nested();
                yield return new WaitForSeconds(0.09f);
                calls.Add("co:seconds@" + Time.frameCount);
            }

            IEnumerator Nested()
            {
                yield return new WaitForEndOfFrame();
                calls.Add("co:nested");
            }
        }

        [Fact]
        public void LifecycleAndCoroutineFollowTheFrames()
        {
            PlayerLoopStandIn.Reset();
            var go = new GameObject("probe");
            var p = go.AddComponent<Probe>();
            Assert.Equal(new[] { "Awake", "OnEnable" }, p.calls);

            PlayerLoopStandIn.Step(0.05f);
            Assert.Equal(new[] { "Awake", "OnEnable", "Start", "co:begin", "Update" }, p.calls);

            PlayerLoopStandIn.Step(0.05f);
            Assert.Equal(new[] { "Update", "co:frame", "co:nested" }, p.calls.GetRange(5, 3));

            PlayerLoopStandIn.Step(0.05f);
            Assert.DoesNotContain("co:seconds@3", p.calls);
            PlayerLoopStandIn.Step(0.05f);
            Assert.Contains("co:seconds@4", p.calls);

            go.SetActive(false);
            Object.Destroy(go);
            Assert.True(go);
            PlayerLoopStandIn.Step();
            Assert.False(go);
            Assert.True(go == null);
            Assert.Equal(new[] { "OnDisable", "OnDestroy" }, p.calls.GetRange(p.calls.Count - 2, 2));
        }

        [Fact]
        public void InstantiateCopiesTreeAndRemapsReferences()
        {
            PlayerLoopStandIn.Reset();
            var root = new GameObject("root");
            var child = new GameObject("child");
            child.transform.SetParent(root.transform, false);
            child.transform.localPosition = new Vector3(1, 2, 3);
            var holder = root.AddComponent<Holder>();
            holder.target = child.transform;
            holder.count = 7;

            Holder copy = Object.Instantiate(holder);
            Assert.Equal("root(Clone)", copy.gameObject.name);
            Assert.NotSame(child.transform, copy.target);
            Assert.Same(copy.transform.Find("child"), copy.target);
            Assert.Equal(7, copy.count);
            Assert.Equal(new Vector3(1, 2, 3), copy.target.localPosition);
        }

        sealed class Holder : MonoBehaviour
        {
            public Transform target;
            [SerializeField] internal int count;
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
