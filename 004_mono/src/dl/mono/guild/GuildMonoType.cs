/*
 * Holds two string keys, GUILD_BUILDING and GUILD_BOSS; the attribute quiets naming warnings.
 */
using System.Diagnostics.CodeAnalysis;

namespace dl.mono.guild
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static class GuildMonoType
    {
        public const string GUILD_BUILDING = "guildfunc_building";
        public const string GUILD_BOSS     = "guildfunc_boss";
    }
}
