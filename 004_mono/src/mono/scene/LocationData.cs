/*
 * Non-sealed scene component that inherits everything it does from LocationData_Dll.
 */
using System.Net.Sockets;
using UnityEngine;

namespace mono.scene
{
    public class LocationData : game.mono.mono.LocationData_Dll
    {
    }
}
