/*
 * Plays music, effects and voices through three AudioSources that Awake adds to the object. Each
 * play builds a clip name from a number, loads it once from "sounds/" with Resources.Load and
 * caches it; the static Instance creates the object on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
		private static SoundManager _instance;
		public AudioSource _bgm;
		public AudioSource _se;
		public AudioSource _voice;
		private Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

		public static SoundManager Instance {
				get {
						if (_instance == null) {
								_instance = new GameObject("SoundManager").AddComponent<SoundManager>();
						}
						return _instance;
				}
		}

		void Awake () {
				_bgm = gameObject.AddComponent<AudioSource>();
				_se = gameObject.AddComponent<AudioSource>();
				_voice = gameObject.AddComponent<AudioSource>();
		}

		AudioClip clip (string name) {
				AudioClip c;
				if (!_clips.TryGetValue(name, out c)) {
						c = Resources.Load("sounds/" + name) as AudioClip;
						// A failed load is cached too, as null, so later calls for that name
						// return null without loading again.
						_clips[name] = c;
				}
				return c;
		}

		void play (AudioSource src, string name) {
				src.clip = clip(name);
				// All three sources take their volume from the effects setting, scaled from 0 to
				// 10 down to 0 to 1, so the default 10 gives 1.
				src.volume = config._sSEvol * 0.1f;
				src.Play();
		}

		//-1 = menu
		public void PlayBGM (int num) {
				// A negative number picks the menu track; 3 gives "bgm_course03".
				play(_bgm, num < 0 ? "bgm_menu" : "bgm_course" + num.ToString("d2"));
		}

		public void PlaySE (int num) {
				play(_se, "se" + num.ToString("d2"));
		}

		public void PlaySE (SoundDataBase.SoundSE se) {
				PlaySE((int)se);
		}

		public void PlayVoice (int type, int number) {
				if (commonVariables._spVoiceFlag) {
						play(_voice, "voice_sp_" + number.ToString("d2"));
				} else {
						play(_voice, "voice" + type + "_" + number.ToString("d2"));
				}
		}
}
