/*
 * Unsealed concrete subclass of FxBulletPrefab_Dll that adds no members.
 */
using pure.scene.asset;

namespace mono.fbx
{
    public class Fx_BulletPrefab : FxBulletPrefab_Dll { }
}
