/*
 * Holds serialized settings that pair each guild building id, tagged with an Excel column, with
 * the scene object marking its place. The array starts empty, not null.
 */
using System;
using pure.refactor.attributes;
using pure.utils.dlltools;
using UnityEngine;

namespace dl.mono.guild
{
    [MonoDll("guildfunc_building", MonoDllTags.Client)]
    public sealed class GuildFunc_Building : MonoBehaviour
    {
        [Serializable]
        public struct BuildPosition
        {
            [Excel("GuildBuild")]
            public int build;
            public GameObject position;
        }
        
        public BuildPosition[] builds = new BuildPosition[0];
    }
}
