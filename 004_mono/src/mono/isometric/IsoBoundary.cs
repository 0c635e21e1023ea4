/*
 * Unsealed concrete subclass of IsoBoundary_Dll that adds no members.
 */
using game.mono.isometric;

namespace mono.isometric
{
    public class IsoBoundary : IsoBoundary_Dll { }
}
