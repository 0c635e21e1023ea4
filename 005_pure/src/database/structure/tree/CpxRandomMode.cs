/*
 * Two random modes; each Description attribute carries its display label.
 */
using pure.database.structure.tree;
using System.ComponentModel;

namespace pure.database.structure.tree
{
    public enum CpxRandomMode
    {
        [Description("全随机")]
        FullRandom,

        [Description("列表随机")]
        ListRandom
    }
}
