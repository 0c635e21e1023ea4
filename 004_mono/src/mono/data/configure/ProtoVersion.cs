/*
 * Unsealed subclass of ProtoVerion_Dll with no members of its own.
 */
using pure.database.config;

namespace mono.data.configure
{
    public class ProtoVersion : ProtoVerion_Dll
    {
    }
}
