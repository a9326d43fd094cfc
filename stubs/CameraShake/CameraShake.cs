// Stand-in for the Camera Shake library (Thinksquirrel.CShake.CameraShake), a component on the
// board camera: nothing is rendered, so Shake only counts and prints.
using UnityEngine;

namespace Thinksquirrel.CShake
{
	public class CameraShake : MonoBehaviour
	{
		/// <summary>How many times Shake was called on this camera.</summary>
		public int ShakeCount;

		public void Shake()
		{
			ShakeCount++;
			Engine.Log("[CameraShake] Shake " + name);
		}
	}
}
