/*
 * Three child renderer kinds: Simple, Combine and Mount.
 */
namespace game.ai.entity
{
    public enum ChildRendererType
    {
        Simple,
        Combine,
        Mount,
    }
}
