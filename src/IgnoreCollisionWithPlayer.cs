using UnityEngine;

public class IgnoreCollisionWithPlayer : MonoBehaviour {
	private GameObject player;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player");
		// This needs an object tagged Player with a collider at Start. The ignored pair works in
		// both directions.
		Physics.IgnoreCollision(player.collider, collider);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
