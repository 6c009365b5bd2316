// Stand-in for the touch-joystick package: virtual axes and buttons that on-screen controls set and game code reads.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
	public static class CnInputManager
	{
		private class ButtonState
		{
			public bool pressed;
			public int downFrame = -1;
			public int upFrame = -1;
		}

		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly Dictionary<string, ButtonState> buttons = new Dictionary<string, ButtonState>();

		/// <summary>
		/// Called by on-screen controls; the value is kept until set again.
		/// </summary>
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		/// <summary>
		/// Called by on-screen controls between frames. Setting the state it already has changes
		/// nothing, so down and up are reported only in the frame that follows the change.
		/// </summary>
		public static void SetButton(string buttonName, bool pressed)
		{
			ButtonState state;
			if (!buttons.TryGetValue(buttonName, out state))
			{
				state = new ButtonState();
				buttons[buttonName] = state;
			}
			if (state.pressed == pressed)
				return;
			state.pressed = pressed;
			if (pressed)
				state.downFrame = Time.frameCount + 1;
			else
				state.upFrame = Time.frameCount + 1;
		}

		/// <summary>
		/// Releases every button and zeroes every axis; the host's reset calls it.
		/// </summary>
		internal static void Reset()
		{
			axes.Clear();
			buttons.Clear();
		}

		/// <summary>
		/// Unknown names read 0.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetButton(string buttonName)
		{
			ButtonState state;
			return buttons.TryGetValue(buttonName, out state) && state.pressed;
		}

		public static bool GetButtonDown(string buttonName)
		{
			ButtonState state;
			return buttons.TryGetValue(buttonName, out state) && state.downFrame == Time.frameCount;
		}

		public static bool GetButtonUp(string buttonName)
		{
			ButtonState state;
			return buttons.TryGetValue(buttonName, out state) && state.upFrame == Time.frameCount;
		}
	}
}
