using UnityEngine;

public class myAnimControl : MonoBehaviour {
		//winner pose on the podium
		public static bool _setWpPose;
		/// <summary>
		/// Prefabs.player3 sets this to the Animator on the same model object.
		/// </summary>
		public Animator myAnim;
}
