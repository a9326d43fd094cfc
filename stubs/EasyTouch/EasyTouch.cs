// Stand-in for the EasyTouch library (HedgehogTeam.EasyTouch): there is no touch screen, so no
// gesture is ever detected. The events the scripts subscribe to are raised only by the host or a
// test through the Fire... methods, which print what they raise.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	/// <summary>The data of one gesture, as far as the scripts read it.</summary>
	public class Gesture
	{
		/// <summary>Pinch length change, positive for both pinch in and pinch out.</summary>
		public float deltaPinch;
		public Vector2 swipeVector;
		public Vector2 position;
	}

	public static class EasyTouch
	{
		public static event Action<Gesture> On_PinchIn;
		public static event Action<Gesture> On_PinchOut;
		public static event Action<Gesture> On_Swipe2Fingers;
		public static event Action<Gesture> On_Drag2Fingers;
		public static event Action<Gesture> On_DoubleTap;

		static EasyTouch()
		{
			Engine.Resetting += () =>
			{
				On_PinchIn = null;
				On_PinchOut = null;
				On_Swipe2Fingers = null;
				On_Drag2Fingers = null;
				On_DoubleTap = null;
			};
		}

		/// <summary>Fingers move apart by delta (delta &gt; 0: On_PinchOut) or together (delta &lt; 0: On_PinchIn).</summary>
		public static void FirePinch(float delta)
		{
			if (delta == 0f)
				return;
			var gesture = new Gesture { deltaPinch = Mathf.Abs(delta) };
			if (delta > 0f)
			{
				Engine.Log("[Touch] pinch out " + gesture.deltaPinch);
				if (On_PinchOut != null) On_PinchOut(gesture);
			}
			else
			{
				Engine.Log("[Touch] pinch in " + gesture.deltaPinch);
				if (On_PinchIn != null) On_PinchIn(gesture);
			}
		}

		/// <summary>A two-finger drag by delta screen pixels (On_Drag2Fingers, swipeVector = delta).</summary>
		public static void FireDrag2Fingers(Vector2 delta)
		{
			Engine.Log("[Touch] drag 2 fingers " + delta.x + " " + delta.y);
			if (On_Drag2Fingers != null) On_Drag2Fingers(new Gesture { swipeVector = delta });
		}

		/// <summary>A double tap at that screen position (On_DoubleTap).</summary>
		public static void FireDoubleTap(Vector2 position)
		{
			Engine.Log("[Touch] double tap " + position.x + " " + position.y);
			if (On_DoubleTap != null) On_DoubleTap(new Gesture { position = position });
		}
	}
}
