/*
 * Binds loaded auxiliary prefabs onto named bones under a root transform. Change records a render
 * slot per integer key and marks the mesh dirty. DrawModel is a coroutine that runs build_process
 * only while the prefab or mesh is dirty. build_process loads any missing prefabs and hands each
 * one to the FbxBone_Dll whose hashed name equals its key. OnEnable and OnDisable mark everything
 * dirty, and OnDisable also drops every slot and unbinds the bones.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using game.ai.entity.avatar;
using game.mono.data.npc;
using pure.assetdb;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;

using UnityEngine;

namespace game.ai.entity
{
	public class BoneCombiner
	{
		private class BonePart
		{
			internal GameObject prefab;
			internal RenderSlot file;
		}
		private Transform _transform;
		private InvalidateCache _invalidate;
		private readonly int _layer;
		/// <summary>
		/// Keyed by the value RoleBone.Hash gives a bone name, since build_process matches these
		/// keys against hashed bone names.
		/// </summary>
		private Dictionary< int, BonePart > _auxilary = new Dictionary< int, BonePart >();
		private Dictionary<int, FbxBone_Dll> _bones = new Dictionary<int, FbxBone_Dll>() ;

		public bool success { get; private set; }

		public BoneCombiner( Transform root ) {
			_transform = root;
			_layer = root.gameObject.layer;
		}

		/// <summary>
		/// Returns true only when the stored state changed. An unavailable slot removes an existing
		/// key, returning false if the key was absent. A new or different slot clears the cached
		/// prefab so that it is reloaded.
		/// </summary>
		public bool Change( int aux, RenderSlot value  ) {
			string temp_reason;
			if ( !value.Available( out temp_reason ) ) {
				if ( _auxilary.ContainsKey( aux ) ) {
					_auxilary.Remove( aux );
					Invalidate( InvalidateType.Mesh );
					return true;
				} else return false;
			} else {
				BonePart part;
				if ( !_auxilary.TryGetValue ( aux, out part ) ) {
					part = new BonePart();
					_auxilary.Add( aux, part );
				}
				if ( part.file != value ) {
					part.prefab = null;
					part.file = value;
					Invalidate( InvalidateType.Mesh );
					return true;
				} else return false;
			}
		}


		public IEnumerator DrawModel() {

			success = true;

			if ( IsInvalidate( InvalidateType.Prefab ) || IsInvalidate( InvalidateType.Mesh ) ) {

				IEnumerator e = build_process();
				while ( e.MoveNext()) yield return null;
			}
		} 

		private IEnumerator build_process() {
			using ( var locker = new RecycleListVO< FbxBone_Dll >() ) {
				foreach ( var v in _bones.Values ) {
					v.prefab = null;
				}
				_bones.Clear();

				PrefabLoader loader = new PrefabLoader();

				if ( _auxilary.Count > 0 ) {
					
					// ToList takes a snapshot, so a Change call made while this coroutine is
					// suspended does not alter the collection being enumerated. A failed load
					// leaves the dirty flags set, so the next DrawModel retries.
					foreach ( var aux in _auxilary.Values.Where( aux=>!aux.prefab ).ToList() ) {
						IEnumerator e = loader.Load( aux.file.prefab, AssetLife.SceneLife );
						while ( e.MoveNext() ) yield return null;
						if ( !loader.prefab ) {
							success = false;
							yield break;
						}
						aux.prefab = loader.prefab;
					}

					List<FbxBone_Dll> temp = locker.list;

					_transform.GetComponentsInChildren< FbxBone_Dll >( temp );

					Dictionary< int, FbxBone_Dll > map = DictionaryPool< int, FbxBone_Dll >.Get();

					try {

						for ( int i=0; i<temp.Count; i++ ) {


							FbxBone_Dll b = temp[ i ];

							int hash = RoleBone.Hash( b.name );

							// The first bone found with a given hash wins. A later one, such as a
							// second child with the same name, is only logged and is neither
							// re-layered nor bound.
							if ( !map.ContainsKey( hash ) ) {
								map.Add( hash, b );
								b.gameObject.layer = _layer;
							}else {
								GlobalLogger.Error( _transform + " fxbone [" + b.name + "] conflict" );
							}
						}
					

						foreach ( var kv in _auxilary ) {

							FbxBone_Dll b;
							if ( map.TryGetValue( kv.Key, out b ) ) {
								b.prefab = kv.Value.prefab;
								_bones.Add( kv.Key, b );
							}
						}

					} finally {
						DictionaryPool< int, FbxBone_Dll >.Release( map );
					}
				}

				// Also reached with no slots, so an emptied set still clears the dirty state after
				// the old bones are unbound.
				_invalidate.Clear();
			}
		}


        #region invalidate

		protected bool IsInvalidate( InvalidateType type  ) {
			return _invalidate.IsInvalidate( type );
		}

		void Invalidate( InvalidateType type ) {
			_invalidate.Invalidate( type );
		}

		internal void OnEnable() {
			_invalidate.Invalidate( (InvalidateType)( -1 ) );
		}

		internal void OnDisable() {

			_auxilary.Clear();
			Invalidate( (InvalidateType)( -1 ) );

			foreach ( var b in _bones.Values ) {
				b.prefab = null;
			}
			_bones.Clear();

		}
		#endregion


	}
}
