/*
 * Lua-callable command that stores a buff control mode on the scene's follow target through an
 * attached modifier, which later overwrites the computed buff control value.
 */
using game.ai.auxliliary;
using game.ai.entity;

namespace game.ai.client {
	[pure.lua.LuaNameSpace, XLua.LuaCallCSharp, XLua.GCOptimize]
	public struct Action_BuffControl {
		public long id;
		public int  mode;

		public void Execute() {
			var e = manager.EntityManager.Find<IModelEntity>(id);
			if (e == null) return;
			if (e != manager.SceneCenter.followTarget) return;

			// The modifier is attached once and reused, so a repeated command just replaces its
			// mode.
			var aux = e.GetAttach<Aux_ServerBuffControl>();
			if (aux == null) {
				aux = new Aux_ServerBuffControl();
				e.Attach(aux);
			}
			aux.mode=mode;
		}
	}

	public class Aux_ServerBuffControl : DataAuxilary, IControlModeModifier {
		public int mode;

		/// <summary>
		/// Ignores the entity and xor arguments and replaces value with the stored mode.
		/// </summary>
		public void Modify(IModelEntity self,
						   ref mono.data.BuffControlMode value,
						   ref mono.data.BuffControlMode xor) {
			value = (mono.data.BuffControlMode)mode;
		}
	}
}
