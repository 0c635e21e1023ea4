/*
 * Holds serialized settings for a guild boss feature: a duration in seconds, 1800 by default, and
 * position and boss object arrays that start empty.
 */
using System.ComponentModel;
using pure.utils.dlltools;
using UnityEngine;

namespace dl.mono.guild
{
    [MonoDll("guildfunc_boss", MonoDllTags.Client)]
    public sealed class GuildFunc_Boss : MonoBehaviour
    {
        [Description("时长[秒]")]
        public int duration = 1800;
        public GameObject[] position = new GameObject[0];
        public GameObject[] bosses = new GameObject[0];
    }
}
