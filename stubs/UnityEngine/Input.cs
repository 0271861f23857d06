// A stand-in for the engine: input, screen, time and the camera. The engine's part sets each frame's input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { Escape = 27 }

	public static class Input {
		public static Vector3 mousePosition;
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

		// Takes one frame's axes and held button and key names (Mouse0 for the left button).
		public static void SetFrame (Dictionary<string, float> frameAxes, HashSet<string> frameHeld) {
			down = new HashSet<string>(frameHeld.Except(held));
			held = frameHeld;
			axes = frameAxes;
		}

		public static float GetAxis (string axisName) { return axes.GetValueOrDefault(axisName); }
		public static bool GetButton (string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown (string buttonName) { return down.Contains(buttonName); }
		public static bool GetKey (KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetMouseButtonDown (int button) { return down.Contains("Mouse" + button); }
	}

	public static class Screen {
		public static bool lockCursor;
		public static int width = 800, height = 600;
	}

	public static class Time {
		public static float deltaTime = 0.02f;
	}

	public class Camera : Behaviour {
		public static Camera main { get { return GameObject.FindWithTag("MainCamera").GetComponent<Camera>(); } }

		// A perspective ray from the camera through the pixel, with a field of view of 60 degrees.
		public Ray ScreenPointToRay (Vector3 position) {
			float tan = (float)Math.Tan(Math.PI / 6);
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (position.y / Screen.height * 2 - 1) * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
