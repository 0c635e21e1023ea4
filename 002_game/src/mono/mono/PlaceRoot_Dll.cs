/*
 * Holds a scene's root data (name sprite, scene file, scene type flags, entry point, machine
 * configs) and publishes itself as SceneCenter.root while enabled.
 */
using UnityEngine;
using game.manager;
using System;
using pure.refactor.attributes;
using pure.assetdb;
using game.mono.manager;

namespace game.mono.mono
{
    /// <summary>
    /// Serializable pair of a machine config type and an asset pointer marked with the "machine"
    /// extension.
    /// </summary>
    [Serializable]
    public class MachineConfig
    {
        public MachineConfigType type;
        [AssetPtr(extensions = new []{"machine" })]
        public AssetPtr          asset = new AssetPtr();
    }

    public abstract class PlaceRoot_Dll : MonoBehaviour
    {
        public Sprite              nameSprite;
        public string              sceneFile;
        [EnumFlag]
        public SceneType           sceneType;
        public GameObject          enterPoint;
        public MachineConfig[]     machineConfigs = new MachineConfig[0];
        public bool                isDefault;

        /// <summary>
        /// The root enabled most recently wins.
        /// </summary>
        protected void OnEnable()
        {
            SceneCenter.root = this;
        }

        protected void OnDisable()
        {
            // Clears the global only if it still points here, so disabling an older root does not
            // wipe a newer one.
            if (SceneCenter.root == this)
            {
                SceneCenter.root = null;
            }
        }
    }
}
