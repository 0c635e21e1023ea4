namespace game.mono.fow {
    /// <summary>
    /// How a field opens the fog: a plain circle, or line of sight that obstacles block (Simple
    /// shadows each obstacle along one ray, Accurate along the two rays past its corners).
    /// </summary>
    public enum FowMaskType {
        Circular,
        Simple,
        Accurate,
    }
}
