/*
 * Shared lifecycle for behavior actions tied to one buff control flag: Start reads the entity,
 * fails when the flag is absent, and runs the buff's scene act tree when the buff collection has
 * one. Tick fails once the flag clears and otherwise advances that tree. Subclasses supply the
 * flag and the default enter, update and exit steps, which run when no tree exists or the tree is
 * marked to run with defaults.
 */
using game.ai.entity;
using game.ai.scenetree;
using game.mono.data;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;
using game.ai.auxliliary;


namespace game.ai.machine.action.buff {
	public abstract class RpxBuffContext : RpxContext {

		#region members
		SceneActRunner_Normal  _runner;
		SourceBuff             _source;

		#endregion members

		#region properties
		abstract protected BuffControlMode buffMode { get; }

		abstract protected void UpdateBuff(double now);
		abstract protected void OnBuffEnter();
		abstract protected void OnBuffExit();


		/// <summary>
		/// True when any bit of this context's flag is set on the entity.
		/// </summary>
		protected bool hasBuff {
			get { return model != null && (model.buffMode & buffMode) != 0; }
		}

		protected IModelEntity model { get; private set; }

		#endregion properties

		#region APIs

		internal void Start(CpxInput input) {
			model = input.GetEntity<IModelEntity>();

			if (!hasBuff) {
				status = pure.database.structure.tree.CompStatus.FAILURE;
				return;
			}

			bool v = model.buffCollection.TryGet(buffMode, out _source);
			status = pure.database.structure.tree.CompStatus.RUNING;

			if (v) {
				_runner = new SceneActRunner_Normal(_source.root);
				_runner.SetEntity(model);
				_runner.Enter();
			}

			// !v is checked first because _source is only filled when TryGet succeeds.
			if (!v || _source.update == SourceBuff.UpdateMode.WithDefault) {
				OnBuffEnter();
			}
		}

		internal void Tick(CpxInput input) {
			if (!hasBuff) {
				status = pure.database.structure.tree.CompStatus.FAILURE;
				return;
			}

			if (_runner != null) {
				_runner.Tick(input.now);
				if (_runner.Done) {
					dispose_tree();
				}
			}

			// A finished tree is cleared above, so default updates run from that same tick on;
			// _source is read only while a runner exists.
			if (_runner == null || _source.update == SourceBuff.UpdateMode.WithDefault) {
				UpdateBuff(input.now);
			}
		}

		/// <summary>
		/// remove Auxiliary Buff
		/// </summary>
		protected void RemoveAuxBuff(BuffControlMode m) {
			// Walks backward so detaching does not skip entries; any control aux sharing a bit
			// with m is removed.
			var i = model.countAttaches;
			while (--i >= 0) {
				var item = model.GetAttachAt(i) as AuxBuff_Control;
				if (item != null && (item.mode & m) != 0) {
					model.Detach(i);
				}
			}
		}

		protected void RemoveAuxBuff() {
			RemoveAuxBuff(buffMode);
		}

		void dispose_tree() {
			if (_runner == null) return;
			_runner.Exit();
			_runner = null;
		}

		/// <summary>
		/// References are cleared even when exiting the tree or OnBuffExit throws, and OnBuffExit
		/// runs here whether or not OnBuffEnter ran.
		/// </summary>
		override protected sealed void Clean() {
			try {
				dispose_tree();
				OnBuffExit();
			} finally {
				_source = null;
				model = null;
			}
		}

		#endregion APIs
	}
}
