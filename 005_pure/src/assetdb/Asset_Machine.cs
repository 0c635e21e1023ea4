/*
 * Data asset holding a group of state machine controllers decoded from its bytes and looked up by
 * file name. Null bytes mark the asset as failed and leave the map unset.
 */
using pure.database.structure;
using pure.stateMachine.machine;
using pure.refactor.serialize;
using pure.utils.fileTools;
using System.Collections.Generic;
using UnityEngine;
using System;

// ReSharper disable once CheckNamespace
namespace pure.assetdb
{
    public sealed class Asset_Machine : DataAsset, IMulitDataAsset<CpxController>
    {
        private const string ROOT = "Assets/Res/Data/Output/Machine/";
        public static string FileToID(string raw)
        {
            // Example: "Assets/Res/Data/Output/Machine/Boss.bytes" becomes "machine/boss.bytes".
            return string.Format("machine/{0}", raw.Replace(ROOT, "")).ToLower();
        }
        private Dictionary<string, CpxController> _controlMap;


        protected override void ParseBytes(byte[] bytes)
        {
            if (bytes != null)
            {
                parse_machines(bytes);
            }
            else
            {
                error = true;
            }
        }

        private void parse_machines(byte[] bytes)
        {
            var decoder = new CpxDecoder();
            _controlMap = decoder.DecodeGroup(bytes);
        }

        public override AssetType type { get { return AssetType.Machine; } }

        /// <summary>
        /// Returns null both when the map was never parsed and when the name is absent.
        /// </summary>
        public CpxController GetData(string fileName)
        {
            CpxController machineController;
            if (_controlMap != null && _controlMap.TryGetValue(fileName, out machineController))
            {
                return machineController;
            }
            return null;
        }

        public bool Contains(string fileName)
        {
            // Expects ParseBytes to have succeeded first; GetData is the lookup that tolerates an
            // unparsed asset.
            return _controlMap.ContainsKey(fileName);
        }
    }
}
