/*
 * Drives a rigidbody from the shared InputPad singleton. Update launches a one-off velocity change
 * along each swipe and keeps the main camera's x on this object. FixedUpdate pushes sideways by
 * the joystick x and caps horizontal speed, or brakes while the pad is up or center-held.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	
	public float JumpSpeed;
	public float Acceleration;
	public float Deceleration;
	public float Speed;
	
	private Rigidbody _rigidBody;
	private float _prevVelX;

	private bool _dashing;
	
	void Awake () {
		_rigidBody = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		InputPad input = InputPad.Instance;

		// _dashing lets each swipe launch only once; it clears when the pad leaves Swipe and Drag
		// or slows below DragThresh.
		if (!_dashing && input.Phase == PadPhase.Swipe)
		{
			_dashing = true;
			_rigidBody.AddForce(JumpSpeed * input.SwipeVelocity.normalized, ForceMode.VelocityChange);
		}

		if ((input.Phase != PadPhase.Swipe && input.Phase != PadPhase.Drag) || input.PadVelocity.magnitude < input.DragThresh)
		{
			_dashing = false;
		}

		// Move camera along with ball
		Vector3 newpos = Camera.main.transform.position;
		newpos.x = transform.position.x;
		Camera.main.transform.position = newpos;
	}

	void FixedUpdate()
	{
		InputPad input = InputPad.Instance;
		if (input == null)
			return;

		if (input.PadDown && input.Phase != PadPhase.CenterHold)
		{
			float inputAmt = input.JoyPosition.x;
			_rigidBody.AddForce(Acceleration * inputAmt * Vector3.right, ForceMode.Acceleration);

			Vector3 velocity = _rigidBody.velocity;
			// The cap scales with stick deflection: x = 0.5 with Speed 10 gives 5. It is applied
			// only while |y| is under 0.501.
			float maxSpeed = Mathf.Abs(inputAmt) * Speed;
			if (Mathf.Abs(transform.position.y) < 0.501f)
				velocity.x = Mathf.Sign(velocity.x) * Mathf.Min(maxSpeed, Mathf.Abs(velocity.x));
			_rigidBody.velocity = velocity;
		}
		else if (Mathf.Abs(transform.position.y) < 0.501f)
		{
			if (Mathf.Abs(_rigidBody.velocity.x) > 0.01f)
			{
				float velSign = Mathf.Sign(_rigidBody.velocity.x);
				_rigidBody.AddForce(Deceleration * -velSign * Vector3.right, ForceMode.Acceleration);
				// A sign change since the previous step means braking overshot, so x velocity is
				// zeroed instead of reversing.
				if (_rigidBody.velocity.x * _prevVelX < 0.0f)
				{
					Vector3 velocity = _rigidBody.velocity;
					velocity.x = 0.0f;
					_rigidBody.velocity = velocity;
				}
			}
		}
		_prevVelX = _rigidBody.velocity.x;
	}
}
