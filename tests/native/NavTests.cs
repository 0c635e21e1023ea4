using global::pure.utils.animation;
using UnityEngine;
using Xunit;

namespace tests.native
{
	/// <summary>
	/// pure's calls into the nav library (the stand-in in stubs/native).
	/// </summary>
	public class NavTests
	{
		[Fact]
		public void AnimatorParameterHashesMatchTheEngines()
		{
			// AnimatorType hashes through nav_anim_hash; animators look parameters up by
			// Animator.StringToHash, so the two must agree.
			Assert.Equal(Animator.StringToHash("isRunning"), AnimatorType.IsRunning);
			Assert.Equal(Animator.StringToHash("攻击"), AnimatorType.GetHash("攻击"));
		}
	}
}
