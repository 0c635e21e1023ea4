/*
 * Builds a child model whose skinned mesh is combined with the meshes of auxiliary avatar parts.
 * On each tick check_renderparts compares the entity's render part for this name with the stored
 * main slot and part slots, marking the prefab or mesh dirty. A dirty mesh starts build_process,
 * which is stepped once per tick, and animator and renderer updates are skipped until it finishes.
 * The model is either instantiated from a loaded prefab and destroyed on removal, or borrowed from
 * an NPC instance and only hidden on removal.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using game.ai.entity.avatar;
using game.mono.avatar;
using game.mono.data;
using game.mono.data.npc;
using game.utils.combine;
using pure.assetdb;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.utils.color;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;

using UnityEngine;

namespace game.ai.entity {
	
	public class CombineChildRenderer : ChildRendererCore {


		public override ColorMatrix colorTransform { get; set; }

		private RenderSlot _main;
		
		private Renderer _renderer;
		
		private IEnumerator _process;

		
		private Material[] _materials;
		private Animator _animator;
		private bool _renderEnabled;

		private Dictionary<int, AvatarPart> _parts = new Dictionary<int, AvatarPart>();

		private readonly AnimCollection.Collection _ac = new AnimCollection.Collection();
		private readonly ShaderCollection.Collection _sc = new ShaderCollection.Collection();


		private MeshCombiner _combine;

		private NpcInstance_Dll _inst;


		private Dictionary< string, FbxBone_Dll > _bonespaces = new Dictionary< string, FbxBone_Dll >();

		private void change_aux( int key, RenderSlot value ) {

			AvatarPart part;
			string temp_reason;

			// An unavailable slot removes the part, and a new or changed slot drops its cached
			// prefab and avatar so that build_process reloads it. Either case marks the mesh dirty
			// only when something actually changed.
			if ( !value.Available( out temp_reason ) ) {
				if ( _parts.TryGetValue( key, out part ) ) {
					
					part.Clear();
					
					_parts.Remove( key );
					Invalidate( InvalidateType.Mesh );
				}
			} else {
				if ( !_parts.TryGetValue ( key, out part ) ) {
					part = new AvatarPart();
					_parts.Add( key, part );
				}
				if ( part.slot != value ) {
					part.slot = value;
					part.prefab = null;
					part.avatar = null;
					
					Invalidate( InvalidateType.Mesh );
				}
			}
		}



		private void check_renderparts() {

			RenderPart rp = entity.renderCollection[namehash];
			if ( _main != rp.main ) {
				_main = rp.main;
				Invalidate( InvalidateType.Prefab );
			}
			
			// Only the keys the render part reports are visited, so a part is removed only when
			// its slot reports unavailable.
			for ( int i=0; i<rp.Count; i++ ) {
				rp.Get( i, out int k, out RenderSlot v );
				change_aux( k, v );
			}
		}



		private void update_animator() {

			if ( !_animator ) return;

			_ac.Update( _animator, entity.animCollection.main );
		}

		private void update_renderer() {

			if ( !_renderer ) return;

			_sc.Update( _materials, _renderer, entity.shaderCollection.main );
			
			bool temprender = entity.visible && visible;
            if ( temprender != _renderEnabled ) {
	            _renderEnabled = temprender;
                _renderer.enabled = temprender;
            }
		}
		
		


		protected override void OnTick( ref ChildContext ctx ) {

			check_renderparts();
			
			if ( IsInvalidate( InvalidateType.Prefab ) ) {
				// A new main model always needs the parts recombined onto it.
				Invalidate( InvalidateType.Mesh );
			}
			
			if ( IsInvalidate( InvalidateType.Mesh ) ) {
				// A running build is not restarted, and the dirty flags stay set until
				// build_process ends with Validate.
				if ( _process == null ) _process = build_process();
			}

			if ( _process != null && !_process.MoveNext() ) {
				_process = null;
			}

			if ( _process != null ) return;

			
			

			update_animator();

			update_renderer();
			
				
		}


		private IEnumerator build_process() {

			PrefabLoader loader = new PrefabLoader();


			// Read before any yield, since the flags are cleared only at the end. Without a main
			// rebuild, the existing skinned renderer is reused for recombining.
			bool rebuildMain = IsInvalidate( InvalidateType.Prefab );
			SkinnedMeshRenderer smr = _renderer as SkinnedMeshRenderer;

			if ( rebuildMain ) {
				_bonespaces.Clear();
				
				foreach ( var kv in _parts ) {
					kv.Value.Clear();
				}

				RemoveModel();

				if ( _main.rdisplay == RenderDisplay.DisplayNone || _main.rdisplay == RenderDisplay.DisplayAnimation ) {
					yield break;
				}
				
				if ( _main.rdisplay == RenderDisplay.DisplayInstance ) {
					var id = _main.prefab.ToLong();
					if ( !NpcInstance_Dll.TryGetInstance( id, out _inst ) ) {
						GlobalLogger.Error( id + " is not npc instance" );
						yield break;
					}

					model = _inst.body ? _inst.body : _inst.gameObject;
					parent.name = model.name;
					GameObjectUtils.SetActive( model, true );
				} else if ( _main.rdisplay == RenderDisplay.DisplayMain ) {
					
					// With instantLoad the prefab is read synchronously; otherwise loading is
					// spread over several ticks.
					if ( instantLoad ) {
						loader.Read( _main.prefab, AssetLife.SceneLife );
					} else {
						IEnumerator e = loader.Load( _main.prefab, AssetLife.SceneLife );
						while ( e.MoveNext() ) {
							yield return null;
						}	
					}
					

					if ( !loader.prefab ) {
						yield break;
					}

					model = GameObjectUtils.Instantiate( loader.prefab );
				}

				
				smr = model.GetComponentInChildren<SkinnedMeshRenderer>();
				// The skinned renderer stays disabled until the combine and visibility steps below
				// decide its state.
				if ( smr ) smr.enabled = false;
				GameObjectUtils.SetActive( model, true );


				// Bones are indexed by name so that each part's effects can be placed on them.
				FbxBone_Dll[] bones = model.GetComponentsInChildren<FbxBone_Dll>();
				for ( int i=0; i<bones.Length; i++ ) {
					_bonespaces.Add( bones[ i ].name, bones[ i ] );
				}
			}



			// Parts are combined only onto a loaded prefab that has a skinned renderer; a borrowed
			// NPC instance keeps its own mesh. A part with no prefab or no AvatarInfo_Dll ends the
			// build early.
			if ( !_inst && smr && _parts.Count > 0 ) {
				using ( var partlock = new RecycleListVO< AvatarPart >() ) {
					foreach ( var aux in _parts.Values.Where( aux => !aux.prefab ).ToList() ) {

						if ( instantLoad ) { 
							loader.Read( aux.slot.prefab, AssetLife.SceneLife );
						} else {
							IEnumerator e = loader.Load( aux.slot.prefab, AssetLife.SceneLife );
							while ( e.MoveNext() ) yield return null;	
						}
						
						if ( !loader.prefab ) yield break;

						aux.prefab = loader.prefab;
						aux.avatar = aux.prefab.GetComponent<AvatarInfo_Dll>();
						if ( !aux.avatar ) {
							GlobalLogger.Error( string.Format( "{0} has no Shinned Mesh Renderer", aux.prefab ) );
							yield break;
						}	
						
						
						aux.PlayEffect( _bonespaces );
					}

					List<AvatarPart> aps = partlock.list;
						
					aps.AddRange( _parts.Values );
					// Every part, not only the newly loaded ones, is passed to a fresh combiner
					// after the previous combiner is disposed.
					if ( _combine != null ) _combine.Dispose();
					_combine = new MeshCombiner(1);
					_combine.Execute( smr, aps, _main );
				}
			}



			_renderEnabled = entity.visible && visible;

			if ( smr ) {
				_renderer = smr;
			} else {
				_renderer = model.GetComponentInChildren< MeshRenderer >();
			}


			if ( _renderer && _renderer != null ) {
				_materials = _renderer.materials;
				
				_renderer.enabled = _renderEnabled;
			}



			_animator = model.GetComponentInChildren< Animator >();

			// Animator state is re-applied only to a new main model. Shader state is reset on
			// every build because the materials are fetched again.
			if ( rebuildMain  ) {
				_ac.Reset();
				update_animator();
			}


			_sc.Reset();
			update_renderer();


			build_sense();
			AttachToBone();

			Invoke();


			Validate();
			
		

		}

		private void build_sense() {
			if ( !model ) return;
			HostSenseData_Dll sense = model.GetComponentInChildren< HostSenseData_Dll >();
		 	if ( !sense ) return;
			var aux = entity.GetAttach< game.ai.auxliliary.Aux_Sense >();
			// The sense auxiliary is swapped only when it comes from a different
			// HostSenseData_Dll; an auxiliary already taken from this model is kept.
			if ( aux != null && aux.source != sense ) {
				entity.Detach( aux );
				entity.Attach( sense.GetAux() );
			} else if ( aux == null ) {
				entity.Attach( sense.GetAux() );
			}
	
		}


		protected override void RemoveModel() {
			
			// A borrowed instance model is only hidden. A loaded model has its combiner disposed
			// and is destroyed immediately after listeners are told it is gone.
			if ( _inst ) {
				GameObjectUtils.SetActive( model, false );
				_inst = null;
				model = null;
				Invoke();
			} else {
				if ( _combine != null ) {
					_combine.Dispose();
					_combine = null;
				}
				_renderer = null;

				GameObject cache = model;
				model = null;
				Invoke();
				if ( cache ) {
					MonoBehaviour.DestroyImmediate( cache );
				}

				_materials = null;
				_animator = null;
			}
		}
	}
}
