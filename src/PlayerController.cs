using UnityEngine;

// Use this with box colliders
[RequireComponent (typeof (BoxCollider))]

// Use this with rigidbodies
[RequireComponent (typeof (Rigidbody))]


public class PlayerController : MonoBehaviour {
	
	/// <summary>
	/// This is set by OnCollisionStay and cleared at the end of every FixedUpdate. It is true only
	/// if a contact was reported since the last physics step.
	/// </summary>
	private bool grounded = false;
	
	// ITEMS //
	//Is the player carrying an item currently?
	public bool isPlayerHoldingItem = false;
	
	// Is there an item near the player?
	public GameObject itemNearPlayer;
	
	// This is the object to which items should attach when pickem up
	public GameObject hands;
	
	// This is hte item in hte hand, of the player
	public GameObject itemInHand;
	
	// This is the __World object, (Hirearch object that is "parent" to all others, for clarification)
	public GameObject worldObject;

	// Available Options //
	
	public float playerSpeed = 2.5f;				// How fast the player should go, regular speed
	public float playerSpeedWalk = 1.5f;			// How fast the player should go while holding down "Walk"
	public float playerSpeedRun = 4.5f;				// How fast the player should go while holding down "Run"
	
	/// <summary>
	/// This applies per physics step, per horizontal axis.
	/// </summary>
	public float maxVelocityChange = 5.0f;			// Max velocity change allowed per frame
	
	public bool canJump = true;						// Should the player be able to jump?
	private bool nothingAhead = true;				// Is the way ahead clear? Set on each contact
	/// <summary>
	/// Apex height, turned into launch speed with v = sqrt(2gh).
	/// </summary>
	public float jumpHeight = 1.0f;					// How high can the player be in the air before falling back down
	
	/// <summary>
	/// This is used as an acceleration. It is multiplied by mass when applied, so every body falls
	/// at the same rate.
	/// </summary>
	public float gravity = 10.0f;					// How fast does the player fall?

	public bool canPickUpItems = true; 				// Set to true to allow the player to pickup items
	
	void Start() {
		// Grabs the GameObject "Hands" from our player
		hands = gameObject.transform.FindChild("Hands").gameObject;
		
		// Grabs the GameObject work World, the parent to all objects currently
		worldObject = GameObject.FindWithTag("_World");
		
	}
	
	/// <summary>
	/// Built-in gravity is turned off because FixedUpdate adds its own gravity force. Having both
	/// would double the fall rate.
	/// </summary>
	void Awake () {
		// disabling rotation constraining
		rigidbody.freezeRotation = true;
		// disabling rigidbody gravity to avoid multiple gravities in our player
		rigidbody.useGravity = false;

	}
	
	void FixedUpdate () {
		// Movement, jumping and using items are read only while touching something.
		if (grounded) {
            // Calculate how fast we should be moving
            Vector3 targetVelocity = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            // Input is in local space, so forward always follows the direction the player faces.
            targetVelocity = transform.TransformDirection(targetVelocity);
            
            // Determine and set player speed while accounting for holding down "Walk" or "Run"
            if (Input.GetButton("Walk")) {
            	targetVelocity *= playerSpeedWalk;
            } else if (Input.GetButton("Run")) {
            	targetVelocity *= playerSpeedRun;
            } else {
            	targetVelocity *= playerSpeed;
            }

            // Add a force to the player to make it move
            Vector3 velocity = rigidbody.velocity;
            // Example: target 4.5 and current -3 give 7.5, which is clamped to 5. Vertical speed
            // is left alone so falls and jumps keep their own speed.
            Vector3 velocityChange = (targetVelocity - velocity);
            velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
            velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
            velocityChange.y = 0;
            rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
            
            // Allow the player to jump
            if (canJump && nothingAhead && Input.GetButtonDown("Jump")) {
                // With jumpHeight 1 and gravity 10 this gives sqrt(20), about 4.47 units per
                // second upward.
                rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
            }
            
            if (Input.GetButtonDown("Use")) {
            	// If the player should be allowed to pickup items and there is an item nearby
            	if (canPickUpItems) {
            		// The item needs a BoxCollider and a child named Pickup with a SphereCollider.
            		// The sphere is turned off so carrying the item does not trigger
            		// OnTriggerEnter again.
            		if (itemNearPlayer != null) {
            			// Add our colliders to a temporary variable for ease of typing
		            	Collider playerCollider = gameObject.GetComponent<BoxCollider>();
		            	Collider itemCollider = itemNearPlayer.GetComponent<BoxCollider>();
		            	
		            	// This stops the kinematic item in the hands from pushing the player's own
		            	// body.
		            	Physics.IgnoreCollision(playerCollider, itemCollider);

		            	itemNearPlayer.transform.Find("Pickup").gameObject.GetComponent<SphereCollider>().enabled = false;
		            	
	                    // Attach the gameObject itemNearPlayer to hands.
	                    itemNearPlayer.transform.parent = hands.transform;
	                    
	                    // Unaffect the item by gravity
	                    itemNearPlayer.rigidbody.isKinematic = true;
	                    
	                    // Make the item rotate along with the player
	                    itemNearPlayer.rigidbody.rotation = hands.transform.rotation;

	                    // Set the objects position to hands position
	                    itemNearPlayer.transform.position = hands.transform.position;
	                    
	                    // Stop the player from picking up any more items for now
	                    canPickUpItems = false;
	                    
	                    // Set this boolean to true, so we know that the player is carrying an item
	                    isPlayerHoldingItem = true;
	                    
	                    // Set the itemInHand variable to itemNearPlayer, so we know what item the player is carrying.
	                    itemInHand = itemNearPlayer;
	                    
	                    // Set the itemNearPlayer variable to null, because there is no longer an item near the player.
	                    itemNearPlayer = null;
	                    
                	}
                // If the player should NOT be allowed to pickup items, aka they are already carrying an item (player going to drop item)
                } else {
                	// The drop path. The item stays where it is, now under the world object, and
                	// physics takes it back.
                	if (itemInHand != null) {
                		// Add our colliders to a temporary variable for ease of typing
		            	Collider playerCollider = gameObject.GetComponent<BoxCollider>();
		            	Collider itemCollider = itemInHand.GetComponent<BoxCollider>();
		            	
		            	// Collisions between player and item are restored so a dropped item is
		            	// solid again.
		            	Physics.IgnoreCollision(playerCollider, itemCollider, false);
		            	
		       
		            	// Takes the item out of being kinematic and back into the world so it can be physically rotated and pushed over, etc.
			            itemInHand.rigidbody.isKinematic = false;
			            
			            // Puts the object back into the world so that it is what it should be called, a world object
			            itemInHand.transform.parent = worldObject.transform;
			            
			            itemInHand.transform.Find("Pickup").gameObject.GetComponent<SphereCollider>().enabled = true;
			            
			            canPickUpItems = true;
	               	 	isPlayerHoldingItem = false;
	                    itemInHand = null;
                	}
                }
                
                // This runs when an item is still recorded as near after the branch above. It
                // attaches that item and turns on its IgnoreCollisionWithPlayer.
                if (itemNearPlayer != null) {
                	// Enables the script IgnoreCollisionWIthPlayer on the item, where it has one, so that it will ignore collision with the player while attached
	                IgnoreCollisionWithPlayer ignore = itemNearPlayer.GetComponent<IgnoreCollisionWithPlayer>();
	                if (ignore != null) {
	                	ignore.enabled = true;
	                }
	                // Its Start runs only once, so the pair is ignored here as well for each later swap.
	                Physics.IgnoreCollision(collider, itemNearPlayer.collider);
	                
                    // Attach the gameObject itemNearPlayer to hands.
                    itemNearPlayer.transform.parent = hands.transform;
                    
                    // Unaffect the item by gravity
                    itemNearPlayer.rigidbody.isKinematic = true;
                    
                    // Make the item rotate along with the player
                    itemNearPlayer.rigidbody.rotation = hands.transform.rotation;

                    // Set the objects position to hands position
                    itemNearPlayer.transform.position = hands.transform.position;
                    
                    // Stop the player from picking up any more items for now
                    canPickUpItems = false;
                    
                    // Record the attached item as held, as the pickup above does
                    isPlayerHoldingItem = true;
                    itemInHand = itemNearPlayer;
                    itemNearPlayer = null;
                }
            }
            
        }

        // Apply Gravity Force to the Rigidbody
        rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));

        // The flag is cleared here so that grounded reflects only contacts from the next step.
        grounded = false;
    }
    
    /// <summary>
    /// Any contact counts as ground, including walls and items.
    /// </summary>
    void OnCollisionStay(Collision collision) {
        grounded = true;
        
        Vector3 downDirection = gameObject.transform.TransformDirection(-Vector3.up);
        Vector3 forwardDirection = gameObject.transform.TransformDirection(Vector3.forward);
        
        if (Physics.Raycast(gameObject.transform.position, downDirection, 1)) {
        	nothingAhead = true;
        }
        
        // This result overrides the downward check. Jumping is refused while something lies
        // within 0.5 units ahead of the player.
        if(Physics.Raycast(gameObject.transform.position, forwardDirection, 0.5f)) {
        	nothingAhead = false;
        } else {
        	nothingAhead = true;
        }
    }

    // From Unity wiki (DOCS: http://www.unifycommunity.com/wiki/index.php?title=CharacterMotorJumping#Character_sliding_uphill)
    // Also see //
    // http://docs.unity3d.com/Documentation/ScriptReference/Mathf.Sqrt.html
    // Mathf.Sqrt - Returns the square root of f.
    float CalculateJumpVerticalSpeed () {
        // From the jump height and gravity we deduce the upwards speed
        // for the character to reach at the apex
        return Mathf.Sqrt (2 * jumpHeight * gravity);
    }
    
    // For Items (START)
	void OnTriggerEnter(Collider trigger) {
		// Gets the object basBone.Pickup and gets its parent Baseone which is the object for the item, if it is marked Item.
		Transform item = trigger.gameObject.transform.parent;
		if (item != null && item.GetComponent<Item>() != null) {
			itemNearPlayer = item.gameObject;
		}
	}
	
	// Forgets the item near once the player leaves its Pickup sphere.
	void OnTriggerExit(Collider trigger) {
		if (itemNearPlayer != null && trigger.gameObject.transform.parent == itemNearPlayer.transform) {
			itemNearPlayer = null;
		}
	}
	// For Items (STOP)
}
