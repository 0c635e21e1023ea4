/*
 * Unsealed subclass of ConfigureData_Dll that declares no members of its own.
 */
using pure.database.config;

namespace mono.data.configure
{
    public class ConfigData : ConfigureData_Dll
    {
    }
}
