/*
 * Holds the race's sound sources and sets the left or right weapon source's clip from the weapon's
 * power and type.
 */
using UnityEngine;

public class battleSoundsController : MonoBehaviour {
		public AudioSource _bstStart;
		public AudioSource _sbstSnd;
		public AudioSource _bstLoop;
		public AudioSource _cuizeSnd;
		public AudioSource _brakeSnd;
		public AudioSource _damage;
		public AudioSource _damageLarge;
		public AudioSource _breakSnd;
		public AudioSource _wepLeft;
		public AudioSource _wepRight;
		//[type * 4 + size] beam, trap, blade; the sizes as weaponSystem picks its bullets
		public AudioClip[] _wepClips = new AudioClip[12];

		public void setWepSe (bool isLeft, int pow, int type) {
				int _size = 0;
				// Type 2 has two sizes, split at 50000; the other types have four. For example,
				// pow 5000 of type 1 gives size 2, which is clip 1*4+2 = 6.
				if (type == 2) {
						if (pow >= 50000) {
								_size = 1;
						}
				} else if (pow >= 8000) {
						_size = 3;
				} else if (pow >= 4000) {
						_size = 2;
				} else if (pow >= 1500) {
						_size = 1;
				}
				if (isLeft) {
						_wepLeft.clip = _wepClips[type * 4 + _size];
				} else {
						_wepRight.clip = _wepClips[type * 4 + _size];
				}
		}
}
