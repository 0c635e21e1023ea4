/*
 * Checks the Json parser and writer. A nested object with escapes, a long, an exponent, a boolean
 * and a null parses, then writes back both compact and indented. Each malformed input throws
 * FormatException. A JsonObject keeps its insertion order when a key is reassigned.
 */
using System;
using System.Collections.Generic;
using pure.utils.json;
using Xunit;

namespace tests.pure
{
	public class JsonTests
	{
		[Fact]
		public void ParsesNestedValuesAndWritesThemBack()
		{
			var n = Json.Parse(" {\"id\":\"a\\n\\u0041\",\"v\":12345678901,\"f\":-2.5e1,\"ok\":true,\"n\":null,\"arr\":[1,{}]} ");
			Assert.Equal("a\nA", (string) n["id"]);
			Assert.Equal(12345678901L, (long) n["v"]);
			Assert.Equal(-25.0, (double) n["f"]);
			Assert.True(n["ok"].boolVal);
			// A JSON null reads back as a null node, not as a node that holds null.
			Assert.Null(n["n"]);
			Assert.Equal(2, n["arr"].Count);
			Assert.Equal("{\"id\":\"a\\nA\",\"v\":12345678901,\"f\":-25,\"ok\":true,\"n\":null,\"arr\":[1,{}]}", n.ToString());
			// ToString(4) breaks lines with \n and indents each level by four spaces.
			Assert.Equal("[\n    1\n]", Json.Parse("[1]").ToString(4));
		}

		[Theory]
		[InlineData("")]
		[InlineData("{")]
		[InlineData("[1,]")]
		[InlineData("{\"a\" 1}")]
		[InlineData("tru")]
		[InlineData("1 2")]
		[InlineData("\"abc")]
		[InlineData("\"\\q\"")]
		[InlineData("-")]
		public void MalformedTextThrowsFormatException(string text)
		{
			Assert.Throws<FormatException>(() => Json.Parse(text));
		}

		[Fact]
		public void ObjectKeepsKeyOrder()
		{
			var jo = new JsonObject { { "b", 1 }, { "a", "x" } };
			jo["b"] = 2;
			var keys = new List<string>();
			foreach (KeyValuePair<string, JsonNode> kv in jo) keys.Add(kv.Key);
			Assert.Equal(new[] { "b", "a" }, keys);
			Assert.Equal(2, (int) jo["b"]);
			// Casting a string node to int parses its text, so "12" gives 12.
			Assert.Equal(12, (int) Json.Parse("{\"n\":\"12\"}")["n"]);
		}
	}
}
