/*
 * Component that resolves a state-machine controller from an asset path: it reduces fileURL to a
 * file name, looks that key up in MachineFileUtils and caches whatever comes back.
 */
using pure.assetdb;
using pure.lua;
using pure.refactor.attributes;
using pure.stateMachine.machine;
using pure.utils.fileTools;
using UnityEngine;
using Object = UnityEngine.Object;

namespace game.mono.ai
{
	//指向某个状态机文件
	[DisallowMultipleComponent]
    public abstract class MachineAsset_Dll : MachineSource
    {
        CpxController _ctrl;

        [Asset("machine")]
        public string fileURL = string.Empty;

        [System.NonSerialized]
        bool _loaded = false;

        protected void Awake()
        {
            _loaded = false;
        }


        public override CpxController GetControl()
        {
            // The lookup runs once per Awake; _loaded is set even when TryGet finds nothing, so
            // later calls return the same cached result without searching again.
            if (!_loaded)
            {
                tryget(fileURL, out _ctrl) ;
                _loaded = true;
            }

            return _ctrl;
        }

        static void tryget(string file, out CpxController ctx)
        {
            var key = FileTools.GetFileName(file);
             MachineFileUtils.TryGet(key, out ctx);
        }
    }
}
