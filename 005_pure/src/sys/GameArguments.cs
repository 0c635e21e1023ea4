/*
 * Serializable startup settings read at launch; GetConfigURL chooses one entry of configURIs by
 * uriIndex.
 */
using System;
using pure.assetdb;
using pure.database.config;
using pure.net.socket;
using pure.refactor.attributes;
using pure.ui;
using UnityEngine;

namespace pure.sys
{
    [Serializable]
    public class GameArguments
    {
        public GameArguments()
        {
        }

        public string androidPackage = "com.example.game";
        public string[] configURIs = new string[] {};
        public string[] assemblies = new string[] {};
        public string loginAsset;
        public string activity = "main.GameActivity";
        public string loginCpx;
        public float luaUpdateInterval;
        public AssetReadMode readMode;
        public ServerMode serverMode;
        
        [EnumFlag]
        public BindMethod bindMethod;
        public AssetLoadMethod animLoadMethod;
        [Asset(typeof(ConfigureData_Dll), "asset")]
        public string configData = string.Empty;

        public bool bindAsync;
        public bool pcDebuging;
        public bool forceNoNewwork;
        public LayerSetting_Dll layerSetting;
        public int uriIndex;

        /// <summary>
        /// Runtime scene object, kept out of serialization.
        /// </summary>
        [NonSerialized]
        public GameObject root;

        public AssetPtr prefab;

        public string GetConfigURL()
        {
            // An out-of-range index returns a placeholder string instead of throwing. For example,
            // with two URIs, a uriIndex of 2 or -1 gives the placeholder.
            if (uriIndex < 0 || uriIndex >= configURIs.Length)
            {
                return "__none_config_uri__";
            }

            return configURIs[uriIndex];
        }

    }

}
