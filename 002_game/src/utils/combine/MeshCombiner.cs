/*
 * Builds the mesh and materials of a skinned renderer from avatar parts. Execute sorts the parts,
 * then repeatedly creates a MeshInstance, each removing the parts it can batch from the list. This
 * stops when the list is empty or after 100 rounds. A single instance gives its mesh and material
 * directly. Several instances are merged into one mesh with one submesh and one material per
 * instance. The combiner owns the instances and any merged mesh, so it must outlive the renderer's
 * use of them; Dispose releases them and returns the pooled list.
 */
using System.Collections.Generic;
using game.ai.entity.avatar;
using game.mono.avatar;
using pure.utils.memory;
using UnityEngine;

namespace game.utils.combine
{
    internal class MeshCombiner : System.IDisposable
    {
        /// <summary>
        /// A shared one-element array avoids allocating per call. It is cleared after use so it
        /// holds no material reference.
        /// </summary>
        private static readonly Material[] s_mats = new Material[1];
        private readonly int _lod;
        private Mesh _generateMesh;
        private List<MeshInstance> _instances = ListPool<MeshInstance>.Get();

        public MeshCombiner(int lod)
        {
            _lod = lod;
        }

        internal void Execute(SkinnedMeshRenderer smr, List<AvatarPart> avatars, RenderSlot main)
        {
            AvatarInfo_Dll.Sort(avatars);
            int i = 0;
            // The 100-round cap ends the loop even if an instance removes no parts.
            while (i++ < 100 && avatars.Count > 0)
            {
                MeshInstance mi = new MeshInstance(_lod);
                mi.Collect(avatars, main);
                _instances.Add(mi);
            }

            int size = _instances.Count;
            // With no instances, the renderer is left unchanged.
            if (size == 1)
            {
                combine_single_instance(smr);
            }
            else if (size > 1)
            {
                combine_multi_instance(smr);
            }
        }

        private void combine_single_instance(SkinnedMeshRenderer smr)
        {
            MeshInstance mi = _instances[0];
            smr.sharedMesh = mi.mesh;
            s_mats[0] = mi.material;
            smr.sharedMaterials = s_mats;
            s_mats[0] = null;
        }

        private void combine_multi_instance(SkinnedMeshRenderer smr)
        {
            CombineInstance[] arr = new CombineInstance[_instances.Count];
            Material[] mats = new Material[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                MeshInstance mi = _instances[i];
                arr[i] = new CombineInstance()
                {
                    mesh = _instances[i].mesh,
                };
                mats[i] = mi.material;
            }

            _generateMesh = new Mesh()
            {
                name = "__multi_avatar_combine__",
                hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild,
            };
            // mergeSubMeshes false keeps one submesh per instance, matching mats[i]. useMatrices
            // false leaves vertices untransformed.
            _generateMesh.CombineMeshes(arr, false, false);
            smr.sharedMesh = _generateMesh;
            smr.sharedMaterials = mats;
        }

        public void Dispose()
        {
            if (_instances != null)
            {
                for (int i = 0; i < _instances.Count; i++)
                {
                    MeshInstance mi = _instances[i];
                    if (mi != null)
                    {
                        mi.Dispose();
                    }
                }

                // The list goes back to the pool and the field is nulled, so a second Dispose does
                // nothing.
                ListPool<MeshInstance>.Release(_instances);
                _instances = null;
            }

            if (_generateMesh)
            {
                UnityEngine.Object.DestroyImmediate(_generateMesh);
                _generateMesh = null;
            }
        }
    }
}
