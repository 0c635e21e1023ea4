/*
 * Component that stores a serialized state machine as bytes, decodes it with CpxDecoder on the
 * first GetControl call and reuses the decoded controller afterwards.
 */
using pure.lua;
using pure.stateMachine.machine;
using UnityEngine;
using Object = UnityEngine.Object;

namespace game.mono.ai
{
	//指向某个状态机数据
	[DisallowMultipleComponent]
    public abstract class MachineData_Dll : MachineSource
    {
        [HideInInspector]
        public byte[] data = new byte[0];


        CpxController _machine;


        public override CpxController GetControl() => _machine ?? (_machine = CpxDecoder.DecodeSingle(data));
    }
}
