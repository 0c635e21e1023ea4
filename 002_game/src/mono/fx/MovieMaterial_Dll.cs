/*
 * Points a VideoPlayer at a video asset. Awake falls back to the VideoPlayer on this object when
 * none is assigned, then sets the player's URL from Asset_Video.URL applied to the serialized
 * asset path.
 */
using pure.assetdb;
using pure.refactor.attributes;
using UnityEngine;
using UnityEngine.Video;
using XLua;

namespace game.mono.fx
{
    public abstract class MovieMaterial_Dll : MonoBehaviour
    {
        [SerializeField, Asset(typeof(VideoClip), "mp4")]
        private string _url = string.Empty;

        [SerializeField]
        private VideoPlayer _videoPlayer;

        [BlackList]
        public string file
        {
            get { return _url; }
            set { _url = value; }
        }

        protected void Awake()
        {
            if (!_videoPlayer) _videoPlayer = GetComponent<VideoPlayer>();
            _videoPlayer.url = Asset_Video.URL(_url);
        }

        protected void OnDisable()
        {
            StopAllCoroutines();
        }
    }
}
