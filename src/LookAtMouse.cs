using UnityEngine;

public class LookAtMouse : MonoBehaviour {
	
	//Speed of head rotation
	public float rotationSpeed = 2500.0f;
	
	/// <summary>
	/// The plane is horizontal through the player, so the aim point is always at the player's
	/// height and the turn is only around the vertical axis.
	/// </summary>
	void FixedUpdate() {
		//This is the ground plane, which will be used to detect where the mouse is pointing at
		Plane playerPlane = new Plane(Vector3.up, transform.position);
		
		//Generating Ray going through camera and mouse position.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		//If the ray is parallel to plane, Raycast returns false.
		//The distance from the ray's origin to the intersection point gets stored in hitdist
		float hitdist = 0.0f;
		
		// Raycast fails when the ray is parallel to the plane or points away from it. The rotation
		// is then left as it was.
		if (playerPlane.Raycast(ray, out hitdist)) {
			//Get the point along the ray that hits the calculated distance.
			Vector3 targetPoint = ray.GetPoint(hitdist);
			//Determine the target rotation
			Quaternion targetRotation = Quaternion.LookRotation(targetPoint - transform.position);
			//Smoothly rotate towards target. Note: The rotationSpeed is being multiplied by Time.deltaTime
			//to make it frame-rate independent.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
		}
	}
}
