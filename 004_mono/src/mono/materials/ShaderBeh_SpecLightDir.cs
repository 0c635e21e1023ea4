/*
 * Sets the _SpecDir property on materials in this object's scene to the reverse of its forward
 * axis; this happens once on Start, in edit mode too.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace mono.materials
{
    [ExecuteInEditMode]
    public class ShaderBeh_SpecLightDir : MonoBehaviour
    {

        private void Start()
        {
            FindAndResetObject();
        }

        public void FindAndResetObject()
        {
            // This is the scene holding this object, which need not be the active scene.
            Scene activeScene = gameObject.scene;
            GameObject[] objs = activeScene.GetRootGameObjects();
            // Converting to Vector4 leaves w at 0.
            Vector4 specLightDir = -transform.forward;
            foreach (GameObject obj in objs)
            {
                // Inactive children are skipped, and only each renderer's first material is
                // examined.
                var Renderers = obj.GetComponentsInChildren<Renderer>();
                foreach (Renderer Renderer in Renderers)
                {
                    if (Renderer.sharedMaterial != null &&  Renderer.sharedMaterial.HasProperty("_SpecDir"))
                    {
                        Renderer.sharedMaterial.SetVector("_SpecDir", specLightDir);
                    }
                }
            }
        }
    }
}
