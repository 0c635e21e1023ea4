using System.Reflection;
using game.ai.entity;
using game.ai.entity.avatar;
using game.mono.mono;
using game.ui;
using mono.scene;
using pure.utils.mathTools;
using UnityEngine;
using Xunit;

namespace tests.game
{
	[Collection("UnityPlayerLoop")]
	public class ModelPreviewTests
	{
		// A showcase skill that counts its starts and finishes when told.
		class Skill : PortraitSkill_Dll
		{
			internal int starts;
			public override void StartAction(GameObject model, Transform world) { starts++; }
		}

		// A preview with two skills switches from the first to the second: playing the second
		// again does not restart it, and its end hides the preview.
		[Fact]
		public void SwitchedSkillKeepsItsIndex()
		{
			PlayerLoopStandIn.Reset();
			var go = new GameObject("preview");
			go.SetActive(false);
			var preview = go.AddComponent<CombineModelPreview>();
			var skills = new[] { new GameObject("a").AddComponent<Skill>(), new GameObject("b").AddComponent<Skill>() };
			var fields = BindingFlags.Instance | BindingFlags.NonPublic;
			typeof(CombineModelPreview_Dll).GetField("_skills", fields).SetValue(preview, skills);
			preview.disableOnlastSkillFinish = true;
			go.SetActive(true);
			((AvatarCombiner)typeof(CombineModelPreview_Dll).GetField("_avatar", fields).GetValue(preview)).ChangeModel(new GameObject("model"));
			for (int i = 0; i < 3; i++) PlayerLoopStandIn.Step();

			preview.Play(0);
			preview.Play(1);
			preview.Play(1);
			Assert.Equal(1, skills[1].starts);
			skills[1].onComplete.Invoke();
			Assert.False(go.activeSelf);
			Object.DestroyImmediate(go);
			foreach (var s in skills) Object.DestroyImmediate(s.gameObject);
		}

		// A built preview given only an animation slot: the value reaches the model's Animator.
		[Fact]
		public void AnimationSlotAloneSetsTheAnimatorValue()
		{
			PlayerLoopStandIn.Reset();
			var go = new GameObject("preview");
			var preview = go.AddComponent<CombineModelPreview>();
			var fields = BindingFlags.Instance | BindingFlags.NonPublic;
			var model = new GameObject("model");
			model.AddComponent<Animator>();
			((AvatarCombiner)typeof(CombineModelPreview_Dll).GetField("_avatar", fields).GetValue(preview)).ChangeModel(model);
			for (int i = 0; i < 3; i++) PlayerLoopStandIn.Step();
			var anim = go.GetComponentInChildren<Animator>();
			anim.runtimeAnimatorController = new AnimatorOverrideController();
			var speed = Animator.StringToHash("speed");
			anim.SetFloat("speed", 0);

			preview.ChangeRenderer(new[] { new RenderSlot { display = (int)RenderDisplay.DisplayAnimation, bone = speed, prefab = new HashCode(0, 0, 0, 3) } });
			for (int i = 0; i < 3; i++) PlayerLoopStandIn.Step();
			Assert.Equal(3f, anim.GetFloat("speed"));
			Object.DestroyImmediate(go);
			Object.DestroyImmediate(model);
		}
	}
}
