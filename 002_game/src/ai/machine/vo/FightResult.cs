using XLua;

namespace game.ai.machine.vo {

	/// <summary>
	/// result  of fight with target
	/// </summary>
	[GCOptimize]
	[LuaCallCSharp]
	[pure.lua.LuaNameSpace]
	public struct FightResult {

		/// <summary>
		/// Bit flags: 1 target dead, 2 host dead, 4 dodge, 8 double hit, 0x10 critical. Several can
		/// be set together, e.g. 0x11 is a critical kill.
		/// </summary>
		public int code;
		public float stunSpeed;

		/// <summary>
		/// stunSpeed defaults to 1.
		/// </summary>
		public FightResult(int c, float speed=1) {
			code = c;
			stunSpeed = speed;
		}

		/// <summary>
		/// target be killed
		/// </summary>
		[BlackList]
		public bool isTargetDead {
			get { return (code & 1) != 0; }
		}

		/// <summary>
		/// host be killed
		/// </summary>
		[BlackList]
		public bool isHostDead {
			get { return (code & 2) != 0; }
		}

		/// <summary>
		/// target dodge
		/// </summary>
		[BlackList]
		public bool isDodge {
			get { return (code & 4) != 0; }
		}

		/// <summary>
		/// target be sub hited. one attack, two damage
		/// </summary>
		[BlackList]
		public bool isDoubleHit {
			get { return (code & 8) != 0; }
		}

		/// <summary>
		/// Critical attack
		/// </summary>
		[BlackList]
		public bool isCritical {
			get { return (code & 0x10) != 0; }
		}

		[BlackList]
		public override string ToString() {
			return string.Format("FR(code:{0},stun:{1})", code, stunSpeed);
		}
	}
}
