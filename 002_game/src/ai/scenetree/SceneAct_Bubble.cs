/*
 * Scene act node that holds the settings for a speech bubble and hands them out through GetBubble.
 * Its OnUpdate returns Running on every tick, so the node does not finish through its own update.
 */
using game.ai.entity;
using game.mono.data.npc;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.lang;
using pure.utils.events.simple;
using UnityEngine;
namespace game.ai.scenetree
{
    public sealed class SceneAct_Bubble : SceneActBase
    {
        public int langKey;
        public float duration;
        public float weight;
        public Color color;
        public int size;
        public string prefab;
        public string source;
        public string audio;
        public bool forHost;
        public int heroId = 0;
        private string _content;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            // Uses the shared DefaultContext, which holds nothing here but the status.
            var context = GetContext<DefaultContext>(input);
            context.status = CompStatus.RUNING;

        }
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Running;
        }
        /// <summary>
        /// The localized text is looked up by langKey on the first call and cached on the node, so
        /// every run of this node shares it. A new SpeakBubble is built on each call, and weight,
        /// forHost and heroId are not copied into it.
        /// </summary>
        public SpeakBubble GetBubble()
        {
            if (_content == null)
            {
                _content = UILangManager.GetWord(langKey);
            }
            SpeakBubble bubble = new SpeakBubble()
            {
                color = color,
                duration = duration,
                content = _content,
                fontSize = size,
                prefab = prefab,
                audioSource = source,
                audio = audio
            };
            return bubble;
        }
    }
}
