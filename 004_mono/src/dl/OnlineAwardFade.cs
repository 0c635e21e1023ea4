/*
 * Plays the "fade" animation on the listed objects: on every one of them when this component is
 * disabled, and on any whose name matches an object that enters a 2D trigger.
 */
using UnityEngine;
namespace dl
{
    public class OnlineAwardFade : MonoBehaviour
    {
        public GameObject[] list;
        void OnDisable()
        {
            foreach (GameObject t in list)
            {
                t.GetComponent<Animation>().Play ("fade");
            }
            Debug.Log("on disable");
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            foreach (GameObject t in list)
            {
                // Matching is by GameObject name only, so listed objects sharing a name all fade
                // together.
                if(t.name == col.gameObject.name)
                {
                    t.GetComponent<Animation>().Play ("fade");
                }
            }
        }
    }
}
