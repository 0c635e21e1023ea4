using global::pure.native;
using global::pure.utils.json;
using Xunit;

namespace tests.pure
{
	public class NativeLogoutTests
	{
		// The editor's native side answers a logout with recvLogout, then a new startLogin.
		[Fact]
		public void LogoutAnswersRecvLogoutThenStartLogin()
		{
			string logout = null, login = null;
			NativeManager.AddHandler("recvLogout", o => logout = (string)o["method"]);
			NativeManager.AddHandler("startLogin", o => login = (string)o["method"]);
			((INativeInterface)new NativeEditor()).CallMethod(new JsonObject { { "method", "logout" } });
			Assert.Equal("recvLogout", logout);
			Assert.Equal("startLogin", login);
		}
	}
}
