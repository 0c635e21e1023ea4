/*
 * Sealed scene component that gets all of its logic from AreaSkillTrigger_Dll.
 */
using UnityEngine;

namespace mono.scene
{
    public sealed class AreaSkillTrigger : game.mono.area.AreaSkillTrigger_Dll
    {
        
    }
}
