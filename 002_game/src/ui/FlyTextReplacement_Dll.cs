/*
 * Lets a fly text prefab name a replacement used when the target is the followed entity.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.ui
{
    /** 
     * 飘血替换用
     */
    public abstract class FlyTextReplacement_Dll:UIBehaviour
    {
        public GameObject replacement;
        
    }
}
