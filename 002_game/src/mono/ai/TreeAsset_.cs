/*
 * Generic tree source that loads a TreeCore-derived tree by file name from TreeFileUtils, stamps
 * it with its source key and the owning GameObject's instance id, and caches it. The three empty
 * subclasses close the generic for fire effects, scene acts and personalities.
 */
using game.ai.scenetree;
using pure.assetdb;
using pure.refactor.attributes;
using pure.utils.fileTools;
using game.ai.firefx.core;
using game.ai.personality;
using UnityEngine;
using Object = UnityEngine.Object;
using pure.database.structure.tree;
using pure.lua;
using pure.utils.debug;

namespace game.mono.ai
{
	//指向某个行为树
	[DisallowMultipleComponent]
    public abstract class TreeAsset_Dll<T> : TreeSource<T> where T : TreeCore
	{

        T _ctrl;
      
        [Asset("tree")]
        public string fileURL = string.Empty;

        [System.NonSerialized]
        bool _loaded;


        public override T GetControl()
        {
            if (!_loaded)
            {
                // Any exception during loading is logged with this component as context, and
                // _loaded stays false, so the next GetControl call tries again.
                try
                {
                    _ctrl = load_tree();
                    _ctrl.treeSourceKey = FileTools.GetFileName(fileURL);
                    _ctrl.treeSourceId = gameObjectInstanceId;
                    _loaded = true;
                }
                catch (System.Exception e)
                {
                    Debug.LogError($"{name} \r\n{e}", this);
                }
            }

            return _ctrl;
        }

		private T load_tree()
		{
			var file = FileTools.GetFileName(fileURL);
			TreeFileUtils.TryGet(file, out T tree);
			return tree;
		}
	}



    public abstract class FireFxAsset_Dll : TreeAsset_Dll<FireFxRoot>
	{
	}
    
    public abstract class SceneActAsset_Dll : TreeAsset_Dll<SceneActRoot>
	{
	}

    public abstract class PersonalityAsset_Dll : TreeAsset_Dll<PersonalityRoot>
	{

	}
}
