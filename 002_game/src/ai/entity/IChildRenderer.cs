/*
 * Declares a child renderer that belongs to a ComplexRenderer and also dispatches and invokes
 * events. It enters a parent, is ticked with a ChildContext passed by reference, can connect to
 * another child, finds bones, reads and sets its position, and exits.
 */
namespace game.ai.entity
{
    using pure.scene.asset;
    using pure.utils.events.simple;
    using UnityEngine;
	public interface IChildRenderer : IRenderable ,
        IEventDispatcher, IEventInvoker
	{
		string[] support { get; }
		string name { get; }
        int index { get; set; }
		void Enter (ComplexRenderer parent);
		void Tick (ref ChildContext ctx);
		void ConnectTo (IChildRenderer to);
        FbxBone_Dll FindBone(string bone);

        bool onRoot { get; }
        ChildRendererSetting setting { get; }
        GameObject model { get; }
        bool isOff { get; }
        Vector3 GetPosition();
        void SetPosition(Vector3 val);
        bool updateLocked { get; set; }
        bool stopSupport { get; }
        void Exit();

	}
}
