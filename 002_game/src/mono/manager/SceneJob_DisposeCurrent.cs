/*
 * Replaces the current scene with a fixed placeholder scene and runs a callback when that scene
 * reports it is empty. Execute asks SceneManager to change scene using the nested scene data, then
 * listens on the returned entity. The callback fires on the first Empty event only.
 */
using System;
using pure.runtime;
using XLua;

namespace game.mono.manager
{
    public class SceneJob_DisposeCurrent
    {
        private const string SCENE = "Assets/Res/Arts/Scene/Sys/scene_none_sp/scene_none_output.unity";
        private const string MACHINE = "scene_empty";

        private Action _callback;
        private SceneEntity _scene;

        public SceneJob_DisposeCurrent() : this((Action) null)
        {
        }

        /// <summary>
        /// The Lua function is cast to a delegate so Lua callers share the Action path; a null
        /// function gives no callback.
        /// </summary>
        public SceneJob_DisposeCurrent(LuaFunction call) : this(call?.Cast<Action>())
        {
        }

        public SceneJob_DisposeCurrent(Action call)
        {
            _callback = call;
        }

        public void Execute()
        {
            _scene = SceneManager.ChangeScene(new scene_none());
            _scene.AddListener(on_scene_done);
        }

        private void on_scene_done(SceneEventType t)
        {
            // Other event types are ignored. Clearing the callback after the call keeps later
            // Empty events from running it again.
            if (t != SceneEventType.Empty) return;
            _callback?.Invoke();
            _callback = null;
        }

        /// <summary>
        /// Scene data whose values are all fixed except the settable id.
        /// </summary>
        class scene_none : ISceneData
        {
            public long id { get; set; }

            public int placeId {
                get { return -1; }
            }

            public int sceneType {
                get { return 65536; }
            }

            public string file {
                get { return SCENE; }
            }

            public string extraFile {
                get { return string.Empty; }
            }

            public string machine {
                get { return MACHINE; }
            }
        }
    }
}
