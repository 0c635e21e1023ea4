// System.HashCode (absent from Unity's profile) would clash with the game's own hash type in every
// file that imports both System and pure.utils.mathTools; the game's type is the one meant.
global using HashCode = pure.utils.mathTools.HashCode;
