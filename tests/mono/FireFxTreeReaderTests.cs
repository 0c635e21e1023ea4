using game.ai.firefx.bullet;
using pure.database.structure;
using pure.database.structure.tree;
using pure.refactor.serialize;
using Xunit;

namespace tests.mono
{
	public class FireFxTreeReaderTests
	{
		// A fire-fx tree (FireFxRoot) with a falling bullet, packed as TreeDecoder reads it: the
		// node's fields (enabled, speed, orientMode, speedScaleType) come before its child blocks.
		[Fact]
		public void FireFxTreeWithAFallingBulletLoadsWithItsFields()
		{
			registerWrap.TreeWrap.Init();
			using var pool = new ValuePool<string>();
			using var node = new ByteArray();
			node.WriteInt(-633356571);
			node.WriteBool(true);
			node.WriteFloat(4f);
			node.WriteInt(0);
			node.WriteInt(0);
			using var canvas = new ByteArray();
			canvas.WriteString("fx/bolt", pool);
			canvas.WriteInt(-471336310);
			canvas.WriteByteArray(node);
			using var canvases = new ByteArray();
			canvases.WriteByteArray(canvas);
			using var strings = new ByteArray();
			for (int i = 0; i < pool.Count; i++) strings.WriteString(pool[i]);
			using var ba = new ByteArray();
			ba.WriteByteArray(strings);
			ba.WriteByteArray(canvases);

			new TreeDecoder().Decode(ba.ToBuffer(), out var trees);
			Assert.Equal(4f, ((BulletAct_Fall)trees["bolt"].GetChildAt(0)).speed);
		}
	}
}
