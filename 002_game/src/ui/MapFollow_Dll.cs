/*
 * Pans and zooms the map image so the follow target stays in view, keeps the visible window inside
 * the scaled sprite, and passes the final position to the other map layers through
 * control.SetOffset. Zoom is refreshed every tick, but the pan is recalculated only when the
 * target has moved.
 */
using game.ai.entity;
using game.manager;
using pure.ticker;
using UnityEngine;
using UnityEngine.EventSystems;
using game.physic;

namespace game.ui {
	[RequireComponent(typeof(MapControl_Dll))]
	public abstract class MapFollow_Dll : UIBehaviour, IMapControl {
		public MapControl_Dll        control;
		public ScrollImage_Dll image;
		private Vector3                _charPosition;

		protected override void OnEnable() {
			if(!control) {
				control = GetComponent<MapControl_Dll>();
			}
			// This sentinel differs from the target's position, so the first tick after enable
			// normally recalculates the pan.
			_charPosition = new Vector3(-1, -1, -1);
		}

		public void Tick(double now) {
			if(!isActiveAndEnabled) return;
			if(!(SceneCenter.followTarget is IModelEntity entity)) return;

			var scale = control.GetImageScale() * 1f;
			image.zoom = scale;
			if(entity.position != _charPosition && control.TryWorld2Map(entity.position, out var pos)) {
				//放大缩小img，计算偏移
				var imgRect  = image.GetPixelAdjustedRect();
				var imgSize  = imgRect.size;
				var imgAnchor = image.anchor;
				var spRect   = image.sprite.rect;
				var spMax    = spRect.position + spRect.size * scale;
				// star is the window's lower-left corner, found as the target's map position minus
				// imgSize*anchor.
				var star=pos - Vector2.Scale(imgSize, imgAnchor);
				for (int i = 0; i < 2; i++) {
					// Pushes the window up to start at 0. With imgSize 200, anchor 0.5 and pos 50,
					// star is -50, so pos becomes 100 and star 0.
					if(star[i]<0) {
						pos[i]-=star[i];
						star[i]=0;
					}
					var max = spMax[i];
					// Pulls the window back so it ends at spMax. With spMax 1000, imgSize 200 and
					// star 900, pos drops by 100 and star becomes 800.
					if(star[i] > max - imgSize[i]) {
						pos[i]+=max-imgSize[i]-star[i];
						star[i]=max-imgSize[i];
					}
				}
				control.SetOffset(pos);
				image.position = pos;
				_charPosition  = entity.position;
			}
		}

		

		public Vector2 offset { get; set; }
		public void OnSceneChange() {
			
		}
	}
}
