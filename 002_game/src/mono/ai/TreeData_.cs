/*
 * Generic tree source that deserializes a tree from bytes stored on the component. Every component
 * of the same tree type whose content hash matches shares one tree instance.
 */
using pure.refactor.attributes;
using System.Collections.Generic;
using game.ai.firefx.core;
using game.ai.scenetree;
using game.ai.personality;
using game.manager;
using pure.database.structure.tree;

namespace game.mono.ai
{
	//指向某个行为树数据
	[UnityEngine.DisallowMultipleComponent]
	public abstract class TreeData_Dll<T> : TreeSource<T>
		where T : TreeCore
	{
        /// <summary>
        /// The cache is static per closed generic type, so each tree type has its own; it is
        /// emptied whenever EntityManager raises ClearCallback, while each component keeps its own
        /// _tree reference.
        /// </summary>
        static Dictionary<int, T> m_cache = new Dictionary<int, T>();

        [UnityEngine.SerializeField, UnityEngine.HideInInspector]
        private byte[] _data = new byte[0];
        [UnityEngine.SerializeField, UnityEngine.HideInInspector]
        private int _contentHash;

        static TreeData_Dll()
        {
            EntityManager.ClearCallback += clear;
        }

        static void clear()
        {
            m_cache.Clear();
        }

        T _tree;

        public override T GetControl()
        {
            if (_tree != null)
            {
                return _tree;
            }
            // When two components share a hash, only the first builds the tree, so its name and
            // instance id become the tree's source key and id.
            if (!m_cache.TryGetValue(_contentHash, out T tree))
            {
                tree = Bin2Tree.Read<T>(_data, name);
                tree.treeSourceKey = name;
                tree.treeSourceId = gameObjectInstanceId;
                m_cache.Add(_contentHash, tree);
            }

            _tree = tree;
            return tree;
		}
	}
	

	public abstract class FireFxData_Dll : TreeData_Dll<FireFxRoot>
	{
	}


    public abstract class SceneActData_Dll : TreeData_Dll<SceneActRoot>
	{
	}

    public abstract class PersonalityData_Dll : TreeData_Dll<PersonalityRoot>
	{
	}
}
