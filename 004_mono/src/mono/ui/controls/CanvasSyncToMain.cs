/*
 * On enable, copies render mode and world camera from CanvasManager.uiGroup's canvas onto this
 * object's Canvas, so it matches the main UI canvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using game.mediator;
using game.ui;

namespace mono.ui.controls {
    [RequireComponent(typeof(Canvas))]
    public class CanvasSyncToMain : UIBehaviour {
        private Canvas _canvas;

        protected override void OnEnable()
        {
            // Cached once; RequireComponent guarantees the lookup finds a Canvas.
            if (!_canvas) {
                _canvas = GetComponent<Canvas>();
            }

            Layer main = CanvasManager.uiGroup;
            if (main != null) {
                if (main.canvas) {
                    _canvas.renderMode = main.canvas.renderMode;
                    _canvas.worldCamera = main.canvas.worldCamera;
                }
            }
        }
    }
}
