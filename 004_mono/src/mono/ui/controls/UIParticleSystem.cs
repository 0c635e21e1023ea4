/*
 * Sealed subclass of pure.ui.UIParticleSystem_Dll, with no attributes or members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

using game.ui;

using pure.ui;

using XLua;
namespace mono.ui.controls {
    public sealed class UIParticleSystem : pure.ui.UIParticleSystem_Dll {
    }
}
