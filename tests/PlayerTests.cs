/*
 * Runs the example through Engine: each test rebuilds the scene, feeds Frame input lines and
 * checks the player's body, its PlayerController fields and item state. Engine calls FixedUpdate
 * before the physics step and the contacts, so each frame acts on the previous frame's contacts.
 * Input counts a press only on the frame a name first appears, so two presses of one name need a
 * frame between them.
 */
using UnityEngine;
using Xunit;

// Each test builds the example's scene and steps it with the example's frames.
public class PlayerTests {
	static Rigidbody body { get { return Engine.player.rigidbody; } }
	static PlayerController controller { get { return Engine.player.GetComponent<PlayerController>(); } }

	public PlayerTests () {
		// Build resets the static scene; the empty frame runs each enabled behaviour's Start.
		Engine.Build();
		Engine.Frame("");
	}

	static void NextTo (GameObject item) {
		Engine.player.transform.position = item.transform.position - new Vector3(0, 0, 1);
		Engine.Frame("");
	}

	[Fact]
	public void MoveFollowsFacingAndSpeedsWithClampedChange () {
		Engine.Frame("Vertical=1 Walk");
		Assert.Equal(1.5f, body.velocity.z, 3);
		Engine.Frame("Vertical=1");
		Assert.Equal(2.5f, body.velocity.z, 3);
		Engine.Frame("Vertical=1 Run");
		Assert.Equal(4.5f, body.velocity.z, 3);
		Engine.Frame("Vertical=-1 Run");
		// From 4.5 the reversed run reaches only -0.5, a change of 5 in one frame.
		Assert.Equal(-0.5f, body.velocity.z, 3);
		Engine.player.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
		Engine.Frame("");
		Engine.Frame("Vertical=1");
		Assert.Equal(2.5f, body.velocity.x, 3);
		Assert.Equal(0, body.velocity.z, 3);
	}

	[Fact]
	public void JumpLaunchesFromTheGroundOnly () {
		Engine.Frame("Jump");
		// √20 less one frame's 10·Time.deltaTime, about 4.272.
		Assert.Equal(Mathf.Sqrt(20) - 10 * Time.deltaTime, body.velocity.y, 3);
		Engine.Frame("Vertical=1");
		Engine.Frame("Jump");
		Assert.Equal(0, body.velocity.z, 3);
		// This is three frames of that pull since the launch, about 3.872, so the airborne Jump
		// did not launch the player again.
		Assert.Equal(Mathf.Sqrt(20) - 30 * Time.deltaTime, body.velocity.y, 3);
	}

	[Fact]
	public void OwnGravityFallsAndGroundsOnlyByTheLastStepsContacts () {
		Assert.False(body.useGravity);
		Assert.True(body.freezeRotation);
		Engine.player.transform.position = new Vector3(0, 5, 0);
		// The last frame's contact still counts, so this move applies even at height 5. This frame
		// brings no contact, so the next press changes nothing.
		Engine.Frame("Vertical=1");
		Assert.Equal(2.5f, body.velocity.z, 3);
		Engine.Frame("Vertical=-1");
		Assert.Equal(2.5f, body.velocity.z, 3);
		Assert.Equal(-20 * Time.deltaTime, body.velocity.y, 3);
	}

	[Fact]
	public void JumpIsRefusedWhileABoxLiesJustAhead () {
		// A size-1 box here has its near face 0.4 ahead of the player's centre; at z 1.1 that face
		// is 0.6 ahead.
		Engine.item1.transform.position = new Vector3(0, 0.5f, 0.9f);
		Engine.Frame("");
		Engine.Frame("Jump");
		Assert.Equal(0, body.velocity.y, 3);
		Engine.item1.transform.position = new Vector3(0, 0.5f, 1.1f);
		Engine.Frame("");
		Engine.Frame("Jump");
		Assert.True(body.velocity.y > 0);
	}

	[Fact]
	public void UsePicksUpTheItemNearAndDropsItBack () {
		// These spheres belong to no item and lie 0.5 and 1 from the player. Both send Enter, yet
		// Use picks neither.
		new GameObject("Loose").AddComponent<SphereCollider>().radius = 1;
		Engine.ground.AddComponent<SphereCollider>().radius = 2;
		Engine.Frame("Use");
		Assert.Null(controller.itemInHand);
		Assert.Null(controller.itemNearPlayer);
		NextTo(Engine.item1);
		Engine.Frame("Use");
		Transform hands = Engine.player.transform.Find("Hands");
		Assert.Same(hands, Engine.item1.transform.parent);
		Assert.Equal(hands.position.z, Engine.item1.transform.position.z, 3);
		Assert.Equal(hands.rotation, Engine.item1.transform.rotation);
		Assert.True(Engine.item1.rigidbody.isKinematic);
		Assert.False(Engine.item1.transform.Find("Pickup").GetComponent<SphereCollider>().enabled);
		Assert.True(Physics.GetIgnoreCollision(Engine.player.collider, Engine.item1.collider));
		Assert.Null(controller.itemNearPlayer);
		Engine.Frame("");
		Engine.Frame("Use");
		Assert.Same(Engine.world.transform, Engine.item1.transform.parent);
		Assert.False(Engine.item1.rigidbody.isKinematic);
		Assert.True(Engine.item1.transform.Find("Pickup").GetComponent<SphereCollider>().enabled);
		Assert.False(Physics.GetIgnoreCollision(Engine.player.collider, Engine.item1.collider));
		Assert.Null(controller.itemInHand);
		// The drop left the item where the hands held it, about 1.2 from the player and inside
		// 1.5. Engine removed its sphere from the set while the sphere was disabled, so Enter
		// comes again.
		Engine.Frame("");
		Assert.Same(Engine.item1, controller.itemNearPlayer);
		Engine.player.transform.position = new Vector3(0, 0.5f, -5);
		Engine.Frame("");
		Assert.Null(controller.itemNearPlayer);
	}

	[Fact]
	public void PlayerTurnsToTheMouseOnItsPlaneOnly () {
		// Row 300 is the screen's middle and the camera aims at the player's centre, so this ray
		// meets the player's level straight to its +x side.
		Engine.Frame("mouse=700,300");
		Vector3 facing = Engine.player.transform.TransformDirection(Vector3.forward);
		Assert.Equal(1, facing.x, 3);
		Engine.Frame("mouse=400,600");
		Assert.Equal(facing, Engine.player.transform.TransformDirection(Vector3.forward));
	}

	[Fact]
	public void EscapeFreesTheCursorAndALeftClickLocksIt () {
		Assert.True(Screen.lockCursor);
		Engine.Frame("Escape");
		Assert.False(Screen.lockCursor);
		Engine.Frame("Escape Mouse0");
		Assert.False(Screen.lockCursor);
		// Mouse0 was held in the last frame, so without this empty frame the next one would not
		// count it as pressed.
		Engine.Frame("");
		Engine.Frame("Mouse0");
		Assert.True(Screen.lockCursor);
	}

	[Fact]
	public void UseWhileHoldingNearAnotherSwapsAndIgnoresThatOnesCollision () {
		NextTo(Engine.item1);
		Engine.Frame("Use");
		NextTo(Engine.item2);
		Engine.Frame("Use");
		Assert.Same(Engine.item2, controller.itemInHand);
		Assert.True(controller.isPlayerHoldingItem);
		Assert.True(Engine.item2.GetComponent<IgnoreCollisionWithPlayer>().enabled);
		Engine.Frame("");
		Assert.True(Physics.GetIgnoreCollision(Engine.player.collider, Engine.item2.collider));
		Engine.Frame("Use");
		Assert.Same(Engine.world.transform, Engine.item2.transform.parent);
		// Made at the origin, its box sinks 0.5 into the ground and Frame lifts it. The parented
		// child keeps its world position, and radius 9 reaches the player.
		GameObject bare = new GameObject("Bare");
		bare.AddComponent<Item>();
		bare.AddComponent<BoxCollider>();
		bare.AddComponent<Rigidbody>();
		SphereCollider pickup = new GameObject("Pickup").AddComponent<SphereCollider>();
		pickup.transform.parent = bare.transform;
		pickup.radius = 9;
		Engine.Frame("");
		Engine.Frame("Use");
		Assert.Same(bare, controller.itemInHand);
		Assert.True(Physics.GetIgnoreCollision(Engine.player.collider, bare.collider));
	}
}
