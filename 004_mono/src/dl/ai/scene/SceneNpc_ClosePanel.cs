/*
 * Scene node that asks PanelManager to close the named panel for the host's id, then completes.
 */
using game.ai.scenetree;
using game.mediator;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;

namespace dl.ai.scene
{
	[Tree("scene:npcClosePanel")]
	public sealed class SceneNpc_ClosePanel : SceneActBase
	{
		private class Context : BTContext
		{
			internal MediatorCore view;
			internal bool alreadyClose;
			protected override void Clean()
			{
				base.Clean();
				view = null;
				alreadyClose = false;
			}
		}
		public string panel;
		protected override void OnStart(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			// A null result means no view came back; the node logs the panel name as lost but
			// still completes.
			ctx.view	= PanelManager.Close(panel, input.host.id);
			if ( ctx.view == null )
			{
				ctx.status	= CompStatus.COMPLETE;
				GlobalLogger.Error($"panel {panel} lost");
			}
			else
				ctx.status	= CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			var ctx = GetContext<Context>(input);
			if ( ctx.status == CompStatus.RUNING )
			{
				if ( !ctx.view.active )
				{
					ctx.alreadyClose	= true;
					ctx.status			= CompStatus.COMPLETE;
				}
			}
			// Both start paths set COMPLETE, so the first update returns Success.
			if ( ctx.status == CompStatus.COMPLETE )
				return BehaviorStatus.Success;
			return BehaviorStatus.Running;
		}
	}
}
