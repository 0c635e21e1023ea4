/*
 * Builds a character model from a main prefab or render slot plus auxiliary parts keyed by
 * integer. The parts are merged into the main SkinnedMeshRenderer through a MeshCombiner. The
 * change methods only record invalidation flags, and the work happens in the DrawModel coroutine.
 * A prefab invalidation destroys and re-instantiates the model, rebuilds the bone map and applies
 * the root's layer. A mesh invalidation loads any parts still missing a prefab and recombines all
 * parts. OnEnable marks everything for rebuild, and OnDisable drops the model, slots, parts and
 * combiner.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using game.ai.entity.avatar;
using game.manager;
using game.mono.avatar;
using game.utils.combine;
using pure.assetdb;
using pure.scene.asset;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using Object = UnityEngine.Object;

namespace game.ai.entity
{
	public class AvatarCombiner
	{
		private RenderSlot _main;

		/// <summary>
		/// Auxiliary parts keyed by the caller's slot id.
		/// </summary>
		private readonly Dictionary<int, AvatarPart> _auxilary = new Dictionary<int, AvatarPart>();

		/// <summary>
		/// Bones of the current model by name, filled on each model rebuild and passed to the part
		/// effects.
		/// </summary>
		private readonly Dictionary<string, FbxBone_Dll> _bonespace = new Dictionary<string, FbxBone_Dll>();

		private SkinnedMeshRenderer _smr;

		private GameObject _prefab;

		public GameObject model { get; private set; }

		private readonly Transform _transform;

		private InvalidateCache _invalidate;

		private MeshCombiner _combine;
		public bool success { get; private set; }

		private readonly int _layer;

		public AvatarCombiner(GameObject root) : this(root.transform)
		{
		}

		public AvatarCombiner(Transform root)
		{
			_transform = root;
			_layer     = root.gameObject.layer;
		}

		public void ChangeModel(GameObject val)
		{
			if (_prefab != val)
			{
				_prefab = val;

				// The slot is reset; only a non-null prefab gets the main bone settings, and the
				// prefab itself is used without loading.
				_main = new RenderSlot();
                if (_prefab)
                {
	                _main.index   = RoleBone.Main;
	                _main.bone    = RoleBone.Main;
	                _main.display = 16;
                }

				invalidate(InvalidateType.Prefab);
			}
		}

		public bool ChangeModel(RenderSlot val)
		{
			if (_main != val)
			{
				_main     = val;
				// Clearing _prefab makes buildprocess load the model from the slot's prefab path.
				_prefab   = null;
				invalidate(InvalidateType.Prefab);
				return true;
			}

			return false;
		}

		public bool ChangeAuxilary(int aux, RenderSlot value)
		{
			string reason;
			// An unavailable slot removes an existing part and returns true; with no part to
			// remove nothing changes and false is returned.
			if (!value.Available(out reason))
			{
				AvatarPart part;
				if (_auxilary.TryGetValue(aux, out part))
				{
					part.Clear();
					_auxilary.Remove(aux);
					invalidate(InvalidateType.Mesh);
					return true;
				}
				return false;
			}

			AvatarPart ap;

			if (!_auxilary.TryGetValue(aux, out ap))
			{
				ap = new AvatarPart();
				_auxilary.Add(aux, ap);
			}

			// A changed slot drops the loaded prefab and avatar so the next build reloads this
			// part.
			if (ap.slot != value)
			{
				ap.slot    = value;
				ap.prefab  = null;
				ap.avatar  = null;
				invalidate(InvalidateType.Mesh);
				return true;
			}

			return false;
		}

		public IEnumerator DrawModel()
		{
			// Reset on each draw; any load failure turns it false.
			success = true;
			if (is_invalidate(InvalidateType.Prefab) || is_invalidate(InvalidateType.Mesh))
			{
				var e = buildprocess();
				while (e.MoveNext()) yield return null;
			}
		}

        private IEnumerator buildprocess()
        {
	        var loader = new PrefabLoader();
	        IEnumerator e;
            if (_invalidate.IsInvalidate(InvalidateType.Prefab))
            {
                //模型
                remove_model();

				if (!_prefab)
                {
					e = loader.Load(_main.prefab, AssetLife.RemoveImmediatorly);
	                while (e.MoveNext()) yield return null;

	                if (!loader.prefab)
	                {
		                success = false;
		                // Breaking out before the final clear keeps the flags set, so the next
		                // DrawModel retries.
		                yield break;
	                }
	                _prefab = loader.prefab;
                }

				// 1. 身体合并
				model = UnityEngine.Object.Instantiate(_prefab);
				GameObjectUtils.SetActive(model, true);
                model.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
				model.transform.SetParent(_transform, false);

                _smr = model.GetComponentInChildren<SkinnedMeshRenderer>();

                // 2. 骨骼同步

                var bones = model.GetComponentsInChildren<FbxBone_Dll>();
                for (int i = 0, len = bones.Length; i < len; i++)
                {
                    // Dictionary.Add throws if the model has two FbxBone_Dll objects with the same
                    // name.
                    _bonespace.Add(bones[i].name, bones[i]);
                }

                // 3.  衣服层
                model.transform.SetLayRecruisive(_layer);
            }

            //附加 
            if (_auxilary.Count > 0)
            {
                // The snapshot lists only parts still lacking a prefab, so already loaded parts
                // are not fetched again.
                foreach (var aux in _auxilary.Values.Where(aux => !aux.prefab).ToList())
                {
                    e = loader.Load(aux.slot.prefab, AssetLife.RemoveImmediatorly);
	                while (e.MoveNext()) yield return null;

	                if (!loader.prefab)
	                {
		                success = false;
		                yield break;
	                }

	                aux.prefab = loader.prefab;
                    aux.avatar = aux.prefab.GetComponent<AvatarInfo_Dll>();
                    if (!aux.avatar)
                    {
                        GlobalLogger.Error(string.Format("{0} has no AvatarInfo", aux.prefab));
                        // Clearing the prefab marks the part as unloaded so a later build tries it
                        // again.
                        aux.prefab = null;
                        success    = false;
                        yield break;
                    }

                    aux.PlayEffect(_bonespace);
                }

                using (var partlock = new RecycleListVO<AvatarPart>())
                {
                    var aps = partlock.list;
                    aps.AddRange(_auxilary.Values);

	                // The previous combiner is disposed before a new one is made.
	                if (_combine != null) _combine.Dispose();
	                _combine = new MeshCombiner(1);

	                // All parts are combined, not just the newly loaded ones; if only the mesh was
	                // invalidated, the renderer from the last model build is reused.
	                _combine.Execute(_smr, aps, _main);
                }
            }

            // Flags are cleared only after a build that completed without failing.
            _invalidate.Clear();
        }

        private bool is_invalidate(InvalidateType type)
		{
            return _invalidate.IsInvalidate(type);
		}

        private void remove_model()
        {
            if (model)
            {
                // Destroyed after a 0.1 second delay while the reference is dropped at once.
                Object.Destroy(model, 0.1f);
                model = null;
            }
            _bonespace.Clear();

            // Parts stay in the dictionary with their slots; only their Clear is called.
            foreach (var aux in _auxilary)
            {
                aux.Value.Clear();
            }
        }

		private void invalidate(InvalidateType type)
		{
            _invalidate.Invalidate(type);
		}

        internal void Clear()
        {
            remove_model();
        }

        internal void OnEnable()
        {
            // Forces a full rebuild on the next DrawModel.
            _invalidate.Invalidate(InvalidateType.All);
        }

        internal void OnDisable()
        {
	        // Resets prefab, slot and parts so a later build starts from nothing.
	        _prefab = null;
	        _main = new RenderSlot();
			_auxilary.Clear();
	        remove_model();
	        _smr = null;
            if (_combine != null)
            {
                _combine.Dispose();
                _combine = null;
            }
            _invalidate.Invalidate(InvalidateType.All);
        }
	}
}
