/*
 * Concrete, unsealed AnimatorStarter_Dll subclass that adds no members of its own.
 */
using game.mono.data;

namespace mono.data
{
    public class AnimatorStarter : AnimatorStarter_Dll { }
}
