// Plays the engine's part: builds the scene, calls the scripts' messages, steps the physics and reports
// ground contacts and Pickup triggers. Each line of standard input is one frame; each frame prints the player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Engine {
	/// <summary>
	/// Static so that tests can reach the scene's objects; each Build replaces them.
	/// </summary>
	public static GameObject world, ground, player, item1, item2;
	/// <summary>
	/// Behaviours whose Start has run. Start comes on the first frame that begins with the
	/// behaviour enabled.
	/// </summary>
	static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
	/// <summary>
	/// Spheres the player was inside after the last frame; a change to this set is what sends a
	/// trigger message.
	/// </summary>
	static readonly HashSet<SphereCollider> inside = new HashSet<SphereCollider>();

	public static void Main () {
		Build();
		string line;
		while ((line = Console.ReadLine()) != null) Console.WriteLine(Frame(line));
	}

	public static void Build () {
		// Clearing the scene and both sets lets Build run again in one process. The empty input
		// makes each name held in the next frame a new press.
		GameObject.scene.Clear();
		started.Clear();
		inside.Clear();
		Input.SetFrame(new Dictionary<string, float>(), new HashSet<string>());
		// Top centre of the 800 by 600 screen. That row aims 30° above the camera's axis, which
		// points about 23.6° below level, so the pointer's ray rises.
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height, 0);
		world = new GameObject("World");
		world.tag = "_World";
		ground = Make("Ground", new Vector3(0, -0.5f, 0), world);
		ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
		GameObject camera = Make("Camera", new Vector3(0, 4, -8), world);
		camera.tag = "MainCamera";
		// Aims from (0, 4, -8) at (0, 0.5, 0), the player's starting centre.
		camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -3.5f, 8));
		camera.AddComponent<Camera>();
		camera.AddComponent<LockMouse>();
		player = Make("Player", new Vector3(0, 0.5f, 0), world);
		player.tag = "Player";
		player.AddComponent<PlayerController>();
		player.AddComponent<LookAtMouse>();
		Make("Hands", new Vector3(0, 0.5f, 1.2f), player);
		item1 = AddItem("Item1", new Vector3(0, 0.5f, 3));
		item2 = AddItem("Item2", new Vector3(3, 0.5f, 3));
	}

	static GameObject Make (string name, Vector3 position, GameObject parent) {
		GameObject o = new GameObject(name);
		o.transform.parent = parent.transform;
		o.transform.position = position;
		return o;
	}

	static GameObject AddItem (string name, Vector3 position) {
		GameObject item = Make(name, position, world);
		item.AddComponent<BoxCollider>();
		item.AddComponent<Rigidbody>();
		item.AddComponent<Item>();
		item.AddComponent<IgnoreCollisionWithPlayer>().enabled = false;
		// The sphere has radius 1.5 round the item's centre, so the player, starting 3 from Item1,
		// is outside it.
		Make("Pickup", position, item).AddComponent<SphereCollider>().radius = 1.5f;
		return item;
	}

	// Words: Horizontal=x, Vertical=y, mouse=x,y in pixels, and held button or key names.
	public static string Frame (string line) {
		Dictionary<string, float> axes = new Dictionary<string, float>();
		HashSet<string> held = new HashSet<string>();
		foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
			string[] pair = word.Split('=');
			float[] values = pair.Length == 1 ? null : pair[1].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			if (values == null) held.Add(word);
			else if (pair[0] == "mouse") Input.mousePosition = new Vector3(values[0], values[1], 0);
			else axes[pair[0]] = values[0];
		}
		// Axes reset each frame, so an axis a line doesn't name reads 0, while mousePosition keeps
		// its last value.
		Input.SetFrame(axes, held);
		// A snapshot: a component added during this frame gets no calls until the next frame.
		MonoBehaviour[] behaviours = GameObject.scene.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
		foreach (MonoBehaviour b in behaviours) if (b.enabled && started.Add(b)) Call(b, "Start");
		// FixedUpdate runs before this frame's step and contacts, so it sees the contacts of the
		// previous frame.
		foreach (MonoBehaviour b in behaviours) if (b.enabled) Call(b, "FixedUpdate");
		Physics.Simulate(Time.deltaTime);
		float top = ground.transform.position.y + ground.GetComponent<BoxCollider>().size.y / 2;
		foreach (GameObject o in GameObject.scene.ToArray()) {
			Rigidbody body = o.rigidbody;
			if (body == null || body.isKinematic) continue;
			// Each body that isn't kinematic needs a BoxCollider here. A size-1 item at y 0.5
			// gives 0 and is skipped, but one step of gravity sinks it about 0.004, so a body
			// resting by gravity gets a contact every frame.
			float below = top - (o.transform.position.y - o.GetComponent<BoxCollider>().size.y / 2);
			if (below <= 0) continue;
			o.transform.position += new Vector3(0, below, 0);
			// velocity is a field, so this edits the body's own vector. A rising body keeps its
			// speed and a falling one stops.
			body.velocity.y = Math.Max(body.velocity.y, 0);
			o.SendMessage("OnCollisionStay", new Collision());
		}
		foreach (SphereCollider sphere in GameObject.scene.SelectMany(o => o.GetComponents<SphereCollider>()).ToArray()) {
			bool near = (sphere.transform.position - player.transform.position).magnitude < sphere.radius;
			// A disabled sphere leaves the set without an Exit, so once it is enabled again near
			// the player, it sends Enter anew.
			if (!sphere.enabled) inside.Remove(sphere);
			else if (near ? inside.Add(sphere) : inside.Remove(sphere)) player.SendMessage(near ? "OnTriggerEnter" : "OnTriggerExit", sphere);
		}
		foreach (MonoBehaviour b in behaviours) if (b.enabled) Call(b, "Update");
		PlayerController controller = player.GetComponent<PlayerController>();
		Vector3 facing = player.transform.TransformDirection(Vector3.forward);
		// Degrees from +z toward +x: 0 is +z and 90 is +x.
		return string.Format(CultureInfo.InvariantCulture, "position {0} velocity {1} facing {2:F0} canJump {3} near {4} held {5} cursor {6}",
			player.transform.position, player.rigidbody.velocity, Math.Atan2(facing.x, facing.z) * 180 / Math.PI, controller.canJump,
			controller.itemNearPlayer?.name ?? "-", controller.itemInHand?.name ?? "-", Screen.lockCursor ? "locked" : "free");
	}

	static void Call (MonoBehaviour behaviour, string methodName) {
		behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
	}
}
