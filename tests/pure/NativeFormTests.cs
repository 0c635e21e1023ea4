/*
 * Sends a suspending form through NativeManager and feeds replies back. A reply reaches the form
 * only when both its method and its guid match.
 */
using global::pure.native;
using global::pure.utils.json;
using Xunit;

namespace tests.pure
{
	public class NativeFormTests
	{
		class StartForm : NativeForm
		{
			public override NativeFormType formType => NativeFormType.Suspend;
			public override string method => "tests_requestStart";
			public override void Send() { }
			public override void OnReply(JsonNode o) { isDone = true; }
		}

		[Fact]
		public void SuspendedFormReceivesItsReply()
		{
			var form = new StartForm();
			NativeManager.Send(form);
			// The method matches but the guid is off by one, so the form must stay not done.
			NativeManager.OnReply(new JsonObject { { "method", "tests_requestStart" }, { "guid", form.guid + 1 } });
			Assert.False(form.isDone);
			NativeManager.OnReply(new JsonObject { { "method", "tests_requestStart" }, { "guid", form.guid } });
			Assert.True(form.isDone);
		}
	}
}
