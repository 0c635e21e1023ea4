/*
 * Sealed scene component that inherits all of its behaviour from AreaSkill_Dll.
 */
using System.Net.Sockets;
using UnityEngine;

namespace mono.scene
{
    public sealed class AreaSkill : game.mono.area.AreaSkill_Dll
    {
    }
}
