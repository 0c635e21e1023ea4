/*
 * Empty abstract MonoBehaviour base that declares no members of its own.
 */
using UnityEngine;
using game.manager;
using pure.utils.polygen;
using pure.utils.mathTools;

namespace game.mono.mono
{
    public abstract class RaycastGroup_Dll : MonoBehaviour
    { 
        
    }
}
