/*
 * Holds serialized settings for a single-altar feature: three float timings and an array pairing
 * career ids with buff ids, whose fields carry Excel column names. The array starts empty, not
 * null.
 */
using System;
using pure.refactor.attributes;
using pure.utils.dlltools;
using UnityEngine;

namespace dl.mono.altar
{
    [MonoDll("altarfunc_single", MonoDllTags.Client)]
    public sealed class AltarFunc_Single : MonoBehaviour
    {
        [Serializable]
        public struct CareerBuff
        {
            [Excel("Career")]
            public int career;
            [Excel("Buff")]
            public int buff;
        }

        public float refreshTime;
        public float intervalTime;
        public float endTime;
        public CareerBuff[] careers = new CareerBuff[0];
    }
}
