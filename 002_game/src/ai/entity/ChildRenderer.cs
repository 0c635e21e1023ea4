/*
 * Drives one child model of a complex renderer, showing either a pooled prefab instance or a
 * borrowed NPC instance body. On each tick OnTick compares the entity's main render slot and
 * restarts the build coroutine when the slot changed. It then advances the coroutine one step and
 * applies shader, visibility and animator state to the current model. Listeners registered through
 * the base class are notified whenever the model or its render state changes.
 */
using System.Collections;

using game.ai.entity.avatar;
using game.mono.data.npc;

using pure.assetdb;
using pure.scene.asset;
using pure.utils.color;
using pure.utils.task;
using pure.utils.memory;


using UnityEngine;
using game.mono.data;
using pure.utils.debug;

namespace game.ai.entity
{
	public class ChildRenderer : ChildRendererCore {



		public override ColorMatrix colorTransform { get; set; }

		private RenderSlot _main;
		private Material[] _materials;
		private Renderer _renderer;
		private Animator _animator;

		private bool _renderEnabled;


		private NpcInstance_Dll _inst;
		private FxBulletPrefab_Dll _bullet;

		private System.Collections.IEnumerator _process;

		private readonly ShaderCollection.Collection _sc = new ShaderCollection.Collection();
		private readonly AnimCollection.Collection _ac = new AnimCollection.Collection();

		


		private void check_renderdata() {
			RenderSlot temp = entity.renderCollection[namehash].main;
			if ( temp != _main ) {
				_main = temp;
				Invalidate( InvalidateType.Prefab );
			}
		}

		private void update_shader() {
			// Listeners are notified only when this combined visibility flag changes, not on every
			// tick.
			bool temprender = entity.visible && visible;
			if ( _renderer ) {
				_sc.Update( _materials, _renderer, entity.shaderCollection.main );
			}

			if ( temprender != _renderEnabled ) {
				if ( _renderer ) {
					_renderer.enabled = temprender;
				}
				if ( _bullet ) {
					_bullet.SetActive( temprender );
				}

				_renderEnabled = temprender;

				Invoke();
			}

		}

		private void update_animator() {

			if ( !_animator ) return;

			// With AnimatorSync the child follows the entity's main animation collection.
			// Otherwise it uses the collection registered under its own name, and a missing
			// collection leaves the animator untouched.
			AnimCollection.Collection temp = ( setting & ChildRendererSetting.AnimatorSync ) != 0 ? entity.animCollection.main : entity.animCollection[ name ];

			if ( temp == null ) return;

			_ac.Update( _animator, temp );

		}



		protected override void OnTick( ref ChildContext ctx ) {
			check_renderdata();

			// A new coroutine replaces any build still in progress, and its first step runs in
			// this same tick, after Validate clears the flags.
			if ( IsInvalidate( InvalidateType.Prefab ) ) {
				_process = build();
			}

			Validate();
			if ( _process != null && !_process.MoveNext() ) {
				_process = null;
			}

			update_shader();
			update_animator();
		}

		private System.Collections.IEnumerator build() {

			Validate();

			if ( _main.rdisplay == RenderDisplay.DisplayInstance ) {

				RemoveModel();

				var id = _main.prefab.ToLong();
				if ( !NpcInstance_Dll.TryGetInstance( id, out _inst ) ) {
					GlobalLogger.Error( id + " is not npc instance" );
					yield break;
				}

				model = _inst.body ? _inst.body : _inst.gameObject;
				parent.name = model.name;

			} else {
				var loader = new PrefabLoader();

				RemoveModel();

				IEnumerator e = loader.Load( _main.prefab, AssetLife.SceneLife );
				while ( e.MoveNext() ) {
					yield return null;
				}

				if ( !loader.prefab ) {
					yield break;
				}

				var go = GameObjectPool.Get(loader.prefab, LifeMode.SceneLife);
				model = go;
				
			}

			GameObjectUtils.SetActive( model, visible );
			
			_animator = model.GetComponentInChildren< Animator >();
			AttachToBone();
			Invoke();

			_renderer = model.GetComponentInChildren< Renderer >();
			if ( _renderer ) {
				_materials = RuntimeObject.GetMaterials( _renderer );
				// Enabling the renderer here makes the following update_shader compare against
				// true, so a hidden entity or child is switched off again and listeners are
				// notified.
				_renderer.enabled = _renderEnabled = true;
			} else {
				_renderEnabled = false;
				_materials = null;
			}

			_bullet = model.GetComponent< FxBulletPrefab_Dll >();
			if ( _bullet ) {
				_bullet.Play();
				_renderEnabled = true;
			}



			// Resetting the collections makes the next updates re-apply shader and animator state
			// to the new model.
			_sc.Reset();
			_ac.Reset();
			
			update_shader();
			update_animator();


			clear_dropdata();

			_process = null;
		}


		private void clear_dropdata() {
			
			DropData_Dll dd = model.GetComponent< DropData_Dll >();
			if ( dd ) {
				FbxBone_Dll b = model.GetComponent< FbxBone_Dll >();
				if ( b ) b.prefab = null;
			}
		}



		private void remove_inst() {
			GameObject cache = model;
			model = null;
			// Listeners learn that the model is gone before the instance is released. The borrowed
			// body is then put back under the instance's transform and hidden rather than pooled.
			Invoke();
			_inst.Release();
			if ( cache ) {
				cache.transform.SetParent( _inst.transform );
				GameObjectUtils.SetActive( cache, false );
			}
			_inst = null;
		}

		protected override void RemoveModel() {
			_animator = null;
			_materials = null;
			_renderer = null;

			if ( _inst ) {
				remove_inst();
			} else {
				base.RemoveModel();
			}
		}
	}
}
