/*
 * Locks the cursor at start, unlocks it while Escape is held, and relocks it on a left click, with
 * Escape taking priority.
 */
using UnityEngine;

public class LockMouse : MonoBehaviour {
	public bool isMouseLocked;
	
	void Start () {
		Screen.lockCursor = true;
		isMouseLocked = true;
	}
	
	void Update () {
		if (Input.GetKey(KeyCode.Escape)) {
			
			if (isMouseLocked == true) {
				Screen.lockCursor = false;
				isMouseLocked = false;
			}
		} else if (Input.GetMouseButtonDown(0)) {
			Screen.lockCursor = true;
			isMouseLocked = true;
		}
	}
}
