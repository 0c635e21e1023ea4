/*
 * Declares an empty abstract MonoBehaviour base with no members.
 */
using UnityEngine;

namespace game.mono.isometric {
public abstract class IsoModelScalar_Dll : MonoBehaviour {

}
}
