/*
 * Feeds UILangManager.Parse a small language pack and checks that words come back by number or by
 * key. Entries under [sprites] are found only through FindSprite. A line without '=' or an unknown
 * section throws FormatException.
 */
using System;
using System.Text;
using global::pure.lang;
using Xunit;

namespace tests.pure
{
	public class LangTests
	{
		[Fact]
		public void PackGivesWordsAndAssetsBySection()
		{
			// The pack mixes \n and \r\n endings, a # comment, a blank line and an escaped \n that
			// must turn into a real line break.
			UILangManager.Parse("en", Encoding.UTF8.GetBytes("# ui\n101=Start\r\nhint=line1\\nline2\n\n[sprites]\nlogo=Assets/Res/Lang/en/logo.png\n"));
			Assert.Equal("en", UILangManager.currentLang);
			Assert.Equal("Start", UILangManager.GetWord(101));
			Assert.Equal("line1\nline2", UILangManager.GetWord("hint"));
			Assert.Equal(string.Empty, UILangManager.GetWord("logo"));
			Assert.True(UILangManager.FindSprite("logo", out var path));
			Assert.Equal("Assets/Res/Lang/en/logo.png", path);
			Assert.False(UILangManager.FindAudio("logo", out _));
		}

		[Fact]
		public void MalformedPackIsRejected()
		{
			Assert.Throws<FormatException>(() => UILangManager.Parse("en", Encoding.UTF8.GetBytes("no equals sign")));
			Assert.Throws<FormatException>(() => UILangManager.Parse("en", Encoding.UTF8.GetBytes("[colors]\na=b")));
		}
	}
}
