/*
 * Holds a serialized array of string key/value pairs and does no lookup itself, so duplicate keys
 * are kept as entered.
 */
using System;
using UnityEngine;
using pure.refactor.attributes;

namespace game.mono.mono
{
    public abstract class CustomData_Dll:MonoBehaviour
    {
        [Serializable]
        public class KeyValue
        {
            public string key;
            public string value;
        }

        public KeyValue[] datas = new KeyValue[0];
    }
}
