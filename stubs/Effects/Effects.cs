// Stand-ins for the effect packages (mesh exploder, Amplify motion blur, cinematic depth of field):
// they keep their settings and count what they were asked to do. Nothing is drawn.
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
	public int explodeCount;
	public void Explode () { explodeCount++; }
	public void Explode (Transform root) { explodeCount++; }
}

public class AmplifyMotionEffect : MonoBehaviour { }

namespace UnityStandardAssets.CinematicEffects
{
	public class DepthOfField : MonoBehaviour
	{
		public class FocusSettings
		{
			public float farBlurRadius;
			public float nearBlurRadius;
			public float focusPlane;
		}
		public FocusSettings focus = new FocusSettings();
	}
}
