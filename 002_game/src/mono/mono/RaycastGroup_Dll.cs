using UnityEngine;
using game.manager;
using pure.utils.polygen;
using pure.utils.mathTools;
using pure.utils.asyncQueue;
using pure.utils.mono;
using pure.utils.extension;

namespace game.mono.mono
{
    /// <summary>
    /// Empty component.
    /// </summary>
    public abstract class RaycastGroup_Dll : MonoBehaviour
    { 
        
    }
}
