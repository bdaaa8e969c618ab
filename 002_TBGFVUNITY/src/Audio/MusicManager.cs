using UnityEngine;
using TBGFV.DataModel;
using TBGFV_UNITY.Mono;
using AnimationEngine;

namespace Audio {
    public class MusicManager {
        /// <summary>
        /// Created lazily on first access to Instance and never reset, so one MusicManager holds
        /// the current track and both crossfade slots for the whole run.
        /// </summary>
        private static MusicManager _instance;
        private LoadingManager _loadingManager;
        private double _fadeTime;
        private const double FadeEnd = 0.0;
        private float _volume;
        private MusicTrack _currentTrack;
        private float _volumeScale = 0.5f;
        private MusicTrack[] _crossfadeTracks = new MusicTrack[2];

        private MusicManager() {}

        public static MusicManager Instance {
            get {
                if(_instance==null) {
                    _instance = new MusicManager();
                }

                return _instance;
            }
        }

        public void SetLoadingManager(LoadingManager loadingManager) {
            _loadingManager = loadingManager;
        }

        /// <summary>
        /// Does nothing for Songs.NONE. Calls Stop on any current track before replacing it, and looks
        /// the new song up by its enum name, so SetLoadingManager must have been called first.
        /// </summary>
        public void Play(Songs song,bool clearCrossfade=false,float pitch=1.0f) {
            if(song==Songs.NONE) {
                return;
            }

            if(_currentTrack!=null) {
                _currentTrack.Stop();
            }

            _currentTrack = _loadingManager.GetSongPlayer(song.ToString());

            if(clearCrossfade) {
                ClearCrossfade(pitch);
            }
        }

        /// <summary>
        /// Needs a current track, because _currentTrack is used without a null check. Calls Stop on
        /// each occupied crossfade slot and empties it.
        /// </summary>
        public void ClearCrossfade(float pitch=1.0f) {
            _currentTrack.SetPitch(pitch);

            for(var j=0;j<_crossfadeTracks.Length;j++) {
                if(_crossfadeTracks[j]==null) {
                    continue;
                }

                _crossfadeTracks[j].Stop();
                _crossfadeTracks[j] = null;
            }

            _currentTrack.Play(_volume);
        }

        /// <summary>
        /// The back flag selects slot 1, otherwise slot 0. Calls Stop on the old track in that slot
        /// and on the current track, and calls Pause on the opposite slot before the new song fills the
        /// chosen slot.
        /// </summary>
        public void Crossfade(Songs song,bool back) {
            if(song==Songs.NONE) {
                return;
            }

            var k = 0;

            if(back) {
                k = 1;
            }

            if(_crossfadeTracks[k]!=null) {
                _crossfadeTracks[k].Stop();
            }

            if(_currentTrack!=null) {
                _currentTrack.Stop();
            }

            if(_crossfadeTracks[1-k]!=null) {
                _crossfadeTracks[1-k].Pause();
            }

            _crossfadeTracks[k] = _loadingManager.GetSongPlayer(song.ToString());
            _crossfadeTracks[k].Play(_volume);
        }

        /// <summary>
        /// Settles the slot chosen by back, which is then always emptied. When that slot's track
        /// reports IsPlaying(), control passes to the other slot if it is occupied, and otherwise to the
        /// current track at the stored volume.
        /// </summary>
        public void ResolveCrossfade(bool back) {
            var j = 0;
            if(back) {
                j = 1;
            }

            var k = 1-j;

            if(_crossfadeTracks[j]!=null&&_crossfadeTracks[j].IsPlaying()) {
                if(_crossfadeTracks[k]!=_crossfadeTracks[j]) {
                    _crossfadeTracks[j].Stop();
                }else {
                    _crossfadeTracks[k] = _crossfadeTracks[j];
                }

                if(_crossfadeTracks[k]!=null) {
                    _crossfadeTracks[k].Resume();
                }else if(_currentTrack!=null) {
                    _currentTrack.Play(_volume);
                }
            }

            _crossfadeTracks[j] = null;

        }

        /// <summary>
        /// Resume and Pause both need a current track, because neither checks for null.
        /// </summary>
        public void Resume() {
            _currentTrack.Resume();
        }

        public void Pause() {
            _currentTrack.Pause();
        }

        public void Stop() {
            if(_currentTrack!=null) {
                _currentTrack.Stop();
            }
        }

        /// <summary>
        /// Calls Stop first, so the track is stopped before the reference is dropped. A second call
        /// does nothing.
        /// </summary>
        public void Unload() {
            if(_currentTrack!=null) {
                Stop();
                _currentTrack = null;
            }
        }


        /// <summary>
        /// Does nothing when no track is loaded.
        /// </summary>
        public float SetTrackPitch {
            set {
                if(_currentTrack!=null) {
                    _currentTrack.SetPitch(value);
                }
            }
        }


        /// <summary>
        /// The getter returns the value after scaling. With _volumeScale at 0.5, setting 0.8 stores
        /// 0.4, and reading it back gives 0.4, not 0.8.
        /// </summary>
        public float Volume {
            get {
                return _volume;
            }
            set {
                _volume = value*_volumeScale;

                if(_currentTrack!=null) {
                    _currentTrack.SetVolume(_volume);
                }

                for(var j=0;j<_crossfadeTracks.Length;j++) {
                    if(_crossfadeTracks[j]!=null) {
                        _crossfadeTracks[j].SetVolume(_volume);
                    }
                }
            }
        }

        /// <summary>
        /// FadeEnd is 0.0, so any delta that leaves _fadeTime at zero or above clamps it to zero
        /// and calls RescheduleLoop on every loaded track. A negative delta that keeps _fadeTime below zero
        /// skips that step.
        /// </summary>
        public void Fade(double delta) {
            if(_currentTrack==null) {
                return;
            }


            _fadeTime+=delta;

            if(_fadeTime>=FadeEnd) {
                _fadeTime = FadeEnd;
                _currentTrack.RescheduleLoop();
                for(var j=0;j<_crossfadeTracks.Length;j++) {
                    if(_crossfadeTracks[j]!=null) {
                        _crossfadeTracks[j].RescheduleLoop();
                    }
                }
            }
        }


    }
}
