using System;

using UnityEngine;

/// <summary>
/// The class that enables objects to be dragged smoothly and elegantly around what is considered the dragging plane.
///
/// This needs to be put onto an object to work properly.
/// </summary>
public class DragGameObject: MonoBehaviour
{
	/// ***
	///     The current state of the dragging behavior.
	///
	/// </summary>
	[SerializeField]
	[SetProperty("dragging")]
	private bool _dragging;

	/// ***
	///     The offset compared to the initial dragging position and the current position of the mouse.
	///     Typically this is used to offset the dragging from being centered on the object to being
	///     offset a small amount based on where the player initially picked up the object.
	///
	///     For when you want an item to be picked up slightly off, such as when you pick up a knife
	///     near the tip of a knife, but still want to hold it near the base.
	///
	/// </summary>
	[SerializeField]
	[SetProperty("dragOffset")]
	private Vector3 _dragOffset;
	
	///***
	///     Caputures the initial right in the inspector start position of the draggable object, which is used
	///     to be the base scree tposition of the object before dragging. Available for future use.
	///
	/// </summary>
	[SerializeField]
	[SetProperty("dragStartPosition")]
	private Vector3 _dragStartPosition;
	
	///***
	///     The final target position that the object will move to when being dragged.
	///     Effectively this is the position of the mouse at all times.
	///
	/// </summary>
	[SerializeField]
	[SetProperty("dragTargetPosition")]
	private Vector3 _dragTargetPosition;

	///***
	///     The position directly under the object before dragging is started. Use to see
	///     where this object should return after the dragging has concluded.
	///
    /// </summary>
	[SerializeField]
	[SetProperty("targetDragPosition")]
	private Vector3 _targetDragPosition;

	///***
	///     The velocity vector of the current object being dragged, which can be used to animate its rotation,
	///     to animate the player's dragging trail, or for any other effects and gameplay interactions
	///     
	///  </summary>
	[SerializeField]
	[SetProperty("dragVelocity")]
	private Vector3 _dragVelocity;
	
	///***
	///     Flags whether or not the object can be dragged. Useful to stop players from picking up an item they
	///     can't use at the time.
	///     
	/// </summary>
	[SerializeField]
	[SetProperty("draggable")]
	private bool _draggable = true;
	
	///***
	///     Allows the Vector2 available in the editor to be toggle-bable.
	///     
	/// </summary>
	[Vector2Toggle]
	public Vector2 dragTranslateAxis = Vector2.one;

	///***
	///     The dampening effect that is applied to the position of the mouse to make the
	///     movement of the object look smoother. This determines how fast the object "snaps"
	///     into place as the mouse moves around the screen.
	///     
	/// </summary>
	public float dragVelocityDamping = 12f;
	
	///***
	///     The max velocity that will be applied to the object.
	///     Alter as need be.
	///     
	/// </summary>
	public float maxDragVelocity = 4f;
	
	///***
	///     A toggling rotation axis to guide the rotation system based off of the current velocity of the item.
	///
	/// </summary>
	[Vector2Toggle]
	public Vector2 dragRotateAxis = Vector2.one;
	
	///***
	///     How much influence the current drag velocity has in how fast the item being dragged will rotate.
	///     The bigger the value, the stronger the effect.
	///
	/// </summary>
	public float dragVelocityRotationMagnitude = 3f;

	///***
	///		The rotation "step" value to cap the drag effect by.
	///     If this value is lower, the object will stop rotating earlier.
	///
	/// </summary>
	public float maxDragVelocityRotation = 0.5f;

	/// <summary>
	/// These fire after the dragging state and offset have already been updated.
	/// </summary>
	public event OnStartDraggingEvent OnStartDragging;
  	public event OnStopDraggingEvent OnStopDragging;
	/// Properties
	///***
	///     The value of _draggable, or if this object can be dragged or not.
	///
	/// </summary>
	public bool draggable
	{
		get { return _draggable; }

		set { _draggable = value; }
	}

	///***
	///     The value of _dragging, or if this object is being dragged or not
	///
	/// </summary>
	public bool dragging
	{
		get { return _dragging; }

		set { _dragging = value; }
	}

	///***
	///     The value of _dragOffset, or the offset of the dragging of the object vs where the direct
	///     position of the mouse.
	///
	/// </summary>
	public Vector3 dragOffset
	{
		get { return _dragOffset; }

		set { _dragOffset = value; }
	}

	///***
	///     The value of _dragStartPosition, or the initial position of the object as it was picked up
	///
	/// </summary>
	public Vector3 dragStartPosition
	{
		get { return _dragStartPosition; }

		set { _dragStartPosition = value; }
	}

	///***
	///     The value of _dragTargetPosition, or the end position of the object as it was let go.
	///
	/// </summary>
	public Vector3 dragTargetPosition
	{
		get { return _dragTargetPosition; }

		set { _dragTargetPosition = value; }
	}

	///***
	///     The value of _targetDragPosition, or the position under the object before dragging.
	///
	/// </summary>
	public Vector3 targetDragPosition
	{
		get { return _targetDragPosition; }

		set { _targetDragPosition = value; }
	}

	///***
	///     The value of _dragVelocity, or the current velocity of the object during dragging.
	///
	/// </summary>
	public Vector3 dragVelocity
	{
		get { return _dragVelocity; }

		set { _dragVelocity = value; }
	}

	/// Methods
	/// ***
	///     Called once at the beginning of the game's initialize phase.
	/// 
	///  </summary>
	protected virtual void Start()
    {
		SetPosition(transform.position);
    }

	/// ***
	///     Called every frame, runs methods associated with the dragging maths.
	///
	//  </summary>
	protected virtual void Update()
	{
		// Velocity and rotation run even when not dragging, so a released object keeps easing
		// toward dragTargetPosition.
		if(dragging == true)
		{
			SetDragTargetPosition();
		}
		
		CalculateDragVelocity();

		TranslateWithDragVelocity(dragVelocity);

		RotateWithDragVelocity(dragVelocity, dragVelocityRotationMagnitude, maxDragVelocityRotation);
	}
  
  	///*** 
	///     Called when StartDragging is called externally, such as from CardGameCursorSlotView.
  	/// </summary>
	public void StartDragging(Vector3 _startPosition)
	{
		dragging = true;
		dragStartPosition = transform.position;
		// Keeps the grab point where it is. With Z zeroed the offset only moves the object across
		// the plane.
		dragOffset = _startPosition - dragStartPosition;
		dragOffset = dragOffset.SetZ(0f);
		if(OnStartDragging != null) OnStartDragging();
	}
  
  	///*** 
	///     Called when StopDragging is called externally, such as from CardGameCursorSlotView.
  	/// </summary>
	public void StopDragging(bool revert)
	{
		dragging = false;
		dragOffset = Vector3.zero;

		if(revert)
		{
			// A revert eases the object back to where the drag started.
			dragTargetPosition = dragStartPosition;
		}
		else
		{
			// Without a revert, velocity is cleared so whoever places the object next sets its
			// position without leftover movement.
			dragVelocity = Vector3.zero;	// Non Lerpy translate to next position or hand AHHHHH
		}
		if(OnStopDragging != null) OnStopDragging();
	}
  
  	///*** 
	///     This just sets the transform position instantaneously and should not be used if lerping is needed
  	/// </summary>
    public void SetPosition(Vector3 _newPosition)
    {
        // Setting the target as well stops the next Update from easing the object back to an old
        // target.
        transform.position = dragTargetPosition = _newPosition;
    }

 	/// *** 
	///     Called during the Update call only if dragging is true, see above.
	///
 	/// </summary>
	protected virtual void SetDragTargetPosition()
	{
		// The screen depth is the object's distance from the camera, so the cursor maps onto the
		// object's own plane.
		dragTargetPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition.SetZ(transform.position.z - Camera.main.transform.position.z)) - dragOffset;
		// This pins the target 1 unit in front of the camera's Z, whatever depth the mouse mapping
		// used.
		dragTargetPosition = dragTargetPosition.SetZ(Camera.main.transform.position.z + 1f);
	}
	
	/// ***
	///     Called during the Update call.
	///     Should not be used outside of the Update call.
	///
	/// </summary>
	protected virtual void CalculateDragVelocity()
	{
		// This step covers a fraction of the remaining distance each frame. At damping 12 and 60
		// fps that is 12 × 1/60 = 0.2 of it. Past a fraction of 1 it overshoots.
		this.dragVelocity = Vector3.Lerp(transform.position, dragTargetPosition, dragVelocityDamping * Time.deltaTime) - transform.position;

		// A max of zero or less turns the speed cap off.
		if(this.maxDragVelocity > 0)
		{
			this.dragVelocity = Vector3.ClampMagnitude(this.dragVelocity, this.maxDragVelocity);
		}
	}

	/// ***
	///     Called inside of Update to translate the dragged object with pleasant, laggy lerpyness.
	///
	/// </summary>
	protected virtual void TranslateWithDragVelocity(Vector3 _dragVelocity)
	{
		this.transform.Translate(_dragVelocity, Space.World);
	}

	/// ***
	///     Called inside of Update to rotate the dragged object in the appropriate direction
	///     that it is headed.
	///
	/// </summary>
	protected virtual void RotateWithDragVelocity(Vector3 _dragVelocity, float _dragVelocityRotationMagnitude, float _maxRotateStep)
	{
		// Negating the velocity tilts the object away from its movement, so it appears to trail
		// behind.
		_dragVelocity = -Vector3.Scale(_dragVelocity, this.dragRotateAxis);
		
		float _rotationAmmtBasedOnSpeed = _dragVelocity.magnitude * _dragVelocityRotationMagnitude;

		// The angle passed to RotateTowards is in radians, so the default 0.5 caps the tilt at
		// about 29 degrees.
		_rotationAmmtBasedOnSpeed = Mathf.Clamp( _rotationAmmtBasedOnSpeed, 0, _maxRotateStep );
		
		Vector3 _lookVect = Vector3.RotateTowards(Vector3.forward, _dragVelocity.normalized, _rotationAmmtBasedOnSpeed, 0);
		
		transform.rotation = Quaternion.LookRotation(_lookVect);
	}

	// The following methods are very self explanatory >_>
	private void OnEnable()
	{
		// Re-enabling snaps to the current position, so the object does not glide toward a stale
		// target.
		SetPosition(transform.position);
	}

	private void OnDisable()
	{
		StopDragging(true);	// This will force the object to lerp back to its start slot when disabled
	}
}
