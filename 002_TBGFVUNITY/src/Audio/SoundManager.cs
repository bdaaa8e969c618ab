/*
 * A singleton that plays sound effects through Unity AudioSources. Initialize must be called
 * before anything else: it builds a pool of ChannelCount positional sources and one global source,
 * all under the given parent. One-shot sounds go through the global source. Positional sounds take
 * the first pool source that is not playing. Volumes are either scaled by the stored master volume
 * or used as given.
 */
using UnityEngine;
using TBGFV_UNITY.Mono;


namespace Audio {
    public class SoundManager {
        /// <summary>
        /// This is the size of the positional pool. When all 20 sources are busy, PlayClipAt drops
        /// the sound and GetFreeSource returns null.
        /// </summary>
        public const int ChannelCount = 20;

        private static SoundManager _instance;

        private LoadingManager _loadingManager;

        /// <summary>
        /// This stays at 0 until SetVolume is assigned, so every scaled play is silent before then.
        /// </summary>
        private float _volume;


        private AudioSource _globalSource;
        private AudioSource[] _sources;




        private SoundManager() { }

        public static SoundManager Instance {
            get {
                if(_instance==null) {
                    _instance = new SoundManager();
                }

                return _instance;
            }
        }


        public Transform SfxTransform {
            get {
                return _globalSource.transform;
            }
        }

        public float SetVolume {
            set {
                _volume = value;
            }
        }



        /// <summary>
        /// Calling this a second time creates a new set of GameObjects, and the old pool is no
        /// longer referenced by _sources.
        /// </summary>
        public void Initialize(LoadingManager loadingManager,Transform parent) {
            _loadingManager = loadingManager;
            _sources = new AudioSource[ChannelCount];
            for(var k=0;k<ChannelCount;k++) {
                var go = new GameObject("audioSource");
                _sources[k] = go.AddComponent<AudioSource>();
                go.transform.parent = parent;
            }


            var globalSourceGO = new GameObject("audioSource");

            _globalSource = globalSourceGO.AddComponent<AudioSource>();
            // The global source sits at the origin, so every PlayOneShot call shares one position.
            _globalSource.transform.position = Vector2.zero;
            _globalSource.transform.parent = parent;
        }

        /// <summary>
        /// Only idle sources lose their clip. A playing source keeps its clip, and a warning is
        /// logged for it.
        /// </summary>
        public void ClearClips() {
            for(var i = 0;i<_sources.Length;i++) {
                var source = _sources[i];

                if(!source.isPlaying) {
                    source.clip = null;
                } else {
                    UnityEngine.Debug.Log("!!!WARNING SoundManager Clearing AudioSource Clip While Still Playing!");
                }
            }
        }
        public void PlaySound(string soundName) {
            _globalSource.PlayOneShot(_loadingManager.GetSoundEffect(soundName),_volume);
        }

        public void PlayClip(AudioClip clip) {
            _globalSource.PlayOneShot(clip,_volume);
        }

        /// <summary>
        /// With _volume 0.8 and volume 0.5, the clip plays at 0.4 when scaled, or at 0.5 when
        /// absolute is true.
        /// </summary>
        public void PlayClipScaled(AudioClip clip,float volume,bool absolute=false) {
            _globalSource.PlayOneShot(clip,absolute ? volume:_volume*volume);
        }

        public void PlaySoundAt(Vector2 position,string soundName,float volume=1.0f,bool absolute=false) {
            var audioClip = _loadingManager.GetSoundEffect(soundName);
            PlayClipAt(position,audioClip,volume,absolute);
        }

        /// <summary>
        /// A null clip returns early, so no pool source is claimed for it.
        /// </summary>
        public void PlayClipAt(Vector2 position,AudioClip clip,float volume=1.0f,bool absolute=false) {
            if(clip==null) {
                return;
            }

            // Sources are scanned in index order, and the loop breaks after the first idle one
            // plays. If every source is busy, nothing plays and nothing is reported.
            for(var m = 0;m<_sources.Length;m++) {
                var source = _sources[m];

                if(source.isPlaying) {
                    continue;
                }

                source.volume = absolute ? volume:_volume*volume;

                source.clip = clip;
                source.transform.position = position;
                source.Play();
                break;
            }
        }



        /// <summary>
        /// This uses the same index-order scan as PlayClipAt but does not claim the source. Two
        /// callers in one frame can therefore get the same source, because it only counts as busy
        /// after something plays on it.
        /// </summary>
        public AudioSource GetFreeSource() {
            for(var i = 0;i<_sources.Length;i++) {
                var source = _sources[i];

                if(source.isPlaying) {
                    continue;
                }

                return source;
            }

            return null;
        }
    }
}
