/*
 * Reveals its text one character at a time into a child PText_Dll, playing an audio clip at each
 * step, and then notifies listeners with the object's name. Setting different text, or editing in
 * the inspector, restarts the print.
 */
using System.Collections;
using pure;
using pure.ui;
using pure.utils.events.simple;
using pure.utils.task;
using UnityEngine;
using UnityEngine.Events;
using XLua;

namespace game.ui
{
    [RequireComponent(typeof(AudioSource))]
    public abstract class TextPrint_Dll : MonoBehaviour,    IValueField<string>, IUIComplete, ILuaEvent
    {
        [SerializeField] [Multiline()] private string _text = string.Empty;
        private SimpleEvent<string> _events = new SimpleEvent<string>();
        public AudioClip sound;
        public float interval = 0.1f;
        [SerializeField] private PText_Dll _renderer;
        private AudioSource _audio;
        private Coroutine _print;

        public string text
        {
            get => _text;
            set
            {
                if (_text != value)
                {
                    _text = value;
                    // Changing the text restarts printing; a running print is stopped first.
                    StartPrint();
                }
            }
        }

        protected void OnEnable()
        {
            // Finds the renderer and audio source on first enable; enabling does not start a print
            // by itself.
            if (!_renderer) _renderer = GetComponentInChildren<PText_Dll>();
            if (!_audio) _audio = GetComponent<AudioSource>();
            if (_audio) _audio.clip = sound;
        }

        void StartPrint()
        {
            if (_print != null) StopCoroutine(_print);
            _print = null;
            // While inactive or disabled nothing starts, and the text waits for the next change to
            // print.
            if (isActiveAndEnabled) _print = StartCoroutine(DoPrint());
        }

        private System.Collections.IEnumerator DoPrint()
        {
            if (!_renderer) yield break;
            var index = 0;
            _renderer.text = string.Empty;
            while (index < _text.Length)
            {
                // Each character appears after one interval, so ten characters at 0.1 take about
                // one second.
                yield return Yielders.GetWaitForSeconds(interval);
                _renderer.text = _text.Substring(0, index + 1);
                if (_audio) _audio.Play();
                index++;
            }

            // Fires only when printing reaches the end, not when it is stopped or restarted.
            _events.Invoke(name);
        }


        public void SetValue(string val)
        {
            text = val;
        }

        public string GetValue()
        {
            return text;
        }

        protected void OnValidate()
        {
            StartPrint();
        }

        protected void OnDisable()
        {
            StopAllCoroutines();
        }

        public void RemoveAllListeners()
        {
            _events.RemoveAllListeners();
        }

        public void AddListener(LuaFunction call)
        {
            _events.AddListener(call.Cast<System.Action<string>>());
        }

        public void RemoveListener(LuaFunction call)
        {
            _events.RemoveListener(call.Cast<System.Action<string>>());
        }

        public void AddListener(System.Action<string> action)
        {
            _events.AddListener(action);
        }

        public void RemoveListener(System.Action<string> action)
        {
            _events.RemoveListener(action);
        }
    }
}
