/*
 * Plays a group of UI effects and reports when all of them have finished; entries in compList that
 * don't implement IUIEffect are skipped by both Play and done, and Play activates each effect's
 * game object before starting it.
 */
using pure.ui;
using pure.utils.memory;
using pure.refactor.attributes;
using UnityEngine;

namespace game.ui
{
    public abstract class CellFade_Dll : MonoBehaviour
    {
        public enum CellInOut
        {
            In,
            Out
        }

        [TypeLimite(typeof(Component), typeof(IUIEffect))] public Component[] compList = new Component[0];

        public bool done
        {
            get
            {
                // Returns false as soon as any effect is still playing, so an empty list, or one
                // with no effects, counts as done.
                for (int i = 0; i < compList.Length; i++)
                {
                    var ct = compList[i] as IUIEffect;
                    if (ct == null)
                        continue;
                    if (ct.playing)
                        return false;
                }

                return true;
            }
        }

        public void Play()
        {
            for (int i = 0; i < compList.Length; i++)
            {
                if (!(compList[i] is IUIEffect ct))
                    continue;
                GameObjectUtils.SetActive(compList[i].gameObject, true);
                ct.Play();
            }
        }
    }
}
