/*
 * OnStart copies the node's field id, comparison and limit into the context, asks the Lua bridge
 * once, and maps the stored answer to COMPLETE or RUNING.
 */
using game.ai.scenetree;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.enumeration;

namespace dl.ai.scene
{
	/// <summary>
	/// Condition node that checks a Lua field value once at start. It returns Success if the check
	/// passed, and Failure on every update if it did not.
	/// </summary>
	[Tree("scene:con_fieldNumber")]
	public class SceneCon_FieldNumber : SceneActBase
	{
		private class Context : BTContext
		{
			internal bool finish;
			internal int fieldId;
			internal int maxValue;
			internal int compare;
			internal bool Finish()
			{
				// The Lua result is kept in finish so that UpdateContext reads it without a second
				// Lua call.
				return finish = dl.ai.lua.BridgeLuaFieldManager.Finish(fieldId, maxValue, compare);
			}
			protected override void Clean()
			{
				base.Clean();
				finish = false;
				// Cleaning resets the ids to -1 and asks the bridge to remove its Lua listener
				// each time a context is cleaned.
				maxValue = -1;
				compare = 0;
				fieldId = -1;
				lua.BridgeLuaFieldManager.RemoveListener();
			}
		}

		public int fieldId;
		public ValueCompareType compare;
		public int maxValue;
		protected override void OnStart(SceneInput input, SceneOutput output)
		{
			var ctx		= GetContext<Context>(input);
			ctx.fieldId = fieldId;
			ctx.maxValue= maxValue;
			// Lua receives the comparison as the enum's integer value.
			ctx.compare = (int)compare;
			ctx.Finish();
			this.UpdateContext(ctx, input.mode);
		}

		private void UpdateContext(Context ctx, ProcessMode mode)
		{
			if ( Finish(ctx) )
			{
				ctx.status	= CompStatus.COMPLETE;
			}
			else
			{
				ctx.status  = CompStatus.RUNING;
			}
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx     = GetContext<Context>(input);
			if ( ctx.status == CompStatus.COMPLETE )
				return BehaviorStatus.Success;
			// RUNING becomes Failure here; no update runs the Lua check again.
			return BehaviorStatus.Failure;
		}

		private bool Finish(Context ctx)
		{
			return ctx.finish;
		}
	}
}
