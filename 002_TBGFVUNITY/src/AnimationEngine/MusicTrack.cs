/*
 * Plays an intro clip on one AudioSource and, if given, a second looping source scheduled on the
 * DSP clock to start one intro length later. Play schedules both starts from the same time point,
 * and RescheduleLoop re-aligns the loop start from the main source's current position, for example
 * after Resume. Release destroys both source GameObjects unless the keep flag was set at
 * construction.
 */
using UnityEngine;

namespace AnimationEngine
{
	public class MusicTrack
	{
		AudioSource srcMain;
		AudioSource srcLoop;
		GameObject goSrcMain;
		GameObject goSrcLoop;
		bool isNotDestroy;
		bool isActive;
		float mainClipTime;

		public MusicTrack(AudioSource _mainSrc, AudioSource _loopSrc, bool _isNotDestroy = false)
		{
			srcMain = _mainSrc;
			goSrcMain = srcMain.gameObject;
			// The clip length is cached once as the loop's start offset, so the main source must
			// already have a clip when constructed.
			mainClipTime = _mainSrc.clip.length;

			srcLoop = null;
			if(_loopSrc != null){
				srcLoop = _loopSrc;
				goSrcLoop = _loopSrc.gameObject;
				srcLoop.loop = true;
			}

			isNotDestroy = _isNotDestroy;
		}

		public void SetPitch(float _pitch){srcMain.pitch = _pitch; if(srcLoop != null)srcLoop.pitch = _pitch;}

		public void SetParent(Transform _parent)
		{
			goSrcMain.transform.parent = _parent;
			if(goSrcLoop != null)goSrcLoop.transform.parent = _parent;
		}

		public void Play(float _volume = 1)
		{
			isActive = true;
			SetVolume(_volume);

			// Both starts share one DSP time 0.1 s ahead; e.g. dspTime 10.0 and a 30 s intro start
			// main at 10.1 and the loop at 40.1.
			double playTime = 0.1 + AudioSettings.dspTime;
			srcMain.PlayScheduled(playTime);
			if(srcLoop != null){
				// Stopping first clears any earlier scheduled start before the new one is set.
				srcLoop.Stop();
				srcLoop.PlayScheduled(playTime+mainClipTime);
			}
		}

		public void Pause()
		{
			srcMain.Pause();
			if(srcLoop != null){
				srcLoop.Pause();
			}
		}

		public void Resume()
		{
			isActive = true;
			srcMain.UnPause();
			if(srcLoop != null){
				srcLoop.UnPause();
			}
		}

		public void Stop()
		{
			isActive = false;
			if(srcMain != null)srcMain.Stop();
			if(srcLoop != null)srcLoop.Stop();
		}

		public void SetVolume(float _volume){srcMain.volume = _volume; if(srcLoop != null)srcLoop.volume = _volume;}

		public bool IsPlaying(){return srcMain.isPlaying || (srcLoop != null && srcLoop.isPlaying);}

		public void RescheduleLoop()
		{
			// Only acts between Play or Resume and Stop.
			if(!isActive)return;

			if(srcMain.isPlaying){
				if(srcLoop != null){
					srcLoop.Stop();
					// Remaining intro time is added to now: a 30 s intro at position 12 s starts
					// the loop 18 s from now.
					srcLoop.PlayScheduled(AudioSettings.dspTime + mainClipTime - srcMain.time);
				}
			}
		}

		public void Release()
		{
			// Tracks built with the keep flag leave their GameObjects alive.
			if(isNotDestroy)return;

			if(goSrcMain != null){
				GameObject.Destroy(goSrcMain);
				srcMain = null;
				goSrcMain = null;
			}
			if(goSrcLoop != null){
				GameObject.Destroy(goSrcLoop);
				srcLoop = null;
				goSrcLoop = null;
			}
		}
	}
}
