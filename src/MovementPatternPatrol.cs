/*
 * Moves an enemy back and forth while it is grounded. It turns around on hitting a wall on its
 * leading side, on finding no ground half a unit ahead, or after travelling more than _Range from
 * where it last turned. After each turn it pauses for _Delay seconds while its horizontal speed
 * damps toward zero. Gravity is added to vertical speed as a fixed amount every frame, and the
 * result goes through the controller's Move. Knockback sets the velocity directly and restarts the
 * pause timer.
 */
using UnityEngine;

// Patrol Pattern
public class MovementPatternPatrol : MonoBehaviour
{
	private CharacterController2D _controller;
	private Collider2D _collider;
	private Actor _actor;

	// VALUES

	public float _Gravity = -1;

	public float _Speed = 5;


	public float _Delay = 0.5f;


	public float _Range = 5;

	// TEMP
	private float _hitObstacleTime;
	/// <summary>
	/// X position of the last turn, used for the _Range limit: turning at x = 2 while heading right
	/// means turning again once x passes 7.
	/// </summary>
	private float _hitObstaclePos;
	private bool _isGoingRight;

	public Collider2D Collider
	{
		get{
			return _collider;
		}
	}

	public CharacterController2D Controller
	{
		get{
			return _controller;
		}
	}

	void Awake()
	{
		_controller = GetComponent<CharacterController2D>();
		_collider = GetComponent<Collider2D>();
		_actor = GetComponent<Actor>();

		_hitObstaclePos = transform.position.x + _Range * 0.5f;
		_hitObstaclePos = transform.position.x;
	}

	bool HasGroundOnRight()
	{
		var start = transform.position + Vector3.right * 0.5f;
		// Casts half a unit down from half a unit to the right against the controller's platform
		// mask; any hit counts as ground, and the drawn ray is only visible in the editor.
		RaycastHit2D hit = Physics2D.Raycast( start, Vector3.down, 0.5f, _controller.platformMask );
		Debug.DrawRay( start , Vector3.down*0.5f, Color.white );
		if(hit.collider != null)
			return true;
		return false;
	}

	bool HasGroundOnLeft()
	{
		var start = transform.position + Vector3.right * -0.5f;
		RaycastHit2D hit = Physics2D.Raycast( start, Vector3.down, 0.5f, _controller.platformMask );
		Debug.DrawRay( start , Vector3.down*0.5f, Color.green );
		if(hit.collider != null)
			return true;
		return false;
	}

	void Update()
	{
		var velocity = _controller.velocity;

		if(_controller.IsGrounded)
		{
			if(!_isGoingRight)
			{
				// Turn checks run only for the current direction, so each frame can flip direction
				// at most once.
				if(_controller.collisionState._Left || !HasGroundOnLeft() || _hitObstaclePos - transform.position.x > _Range)
				{
					_hitObstacleTime = Time.time;
					_hitObstaclePos = transform.position.x;
					_isGoingRight = true;
				}
			}
			else if(_controller.collisionState._Right || !HasGroundOnRight() || transform.position.x - _hitObstaclePos > _Range)
			{
				_hitObstacleTime = Time.time;
				_hitObstaclePos = transform.position.x;
				_isGoingRight = false;
			}

			// time gets set when you collide horizontally with a solid block
			if(_hitObstacleTime + _Delay < Time.time)
			{
				if(_isGoingRight)
				{
					// Rotation 0 faces right and 180 faces left.
					transform.rotation = Quaternion.Euler( new Vector3( 0, 0, 0 ) );
					velocity.x = _Speed;
				}
				else
				{
					transform.rotation = Quaternion.Euler( new Vector3( 0, 180, 0 ) );
					velocity.x = -_Speed;
				}
			}
			else
			{
				velocity.x = Mathf.Lerp( velocity.x, 0, 0.5f );
			}
		}

		// apply gravity
		velocity.y += (_Gravity);

		_controller.Move( velocity * Time.deltaTime );
	}

	void Knockback(Vector2 force)
	{
		var velocity = _controller.velocity;
		velocity.x = velocity.x > 0 ? force.x : force.x;
		velocity.y = force.y;
		_controller.Move( velocity * Time.deltaTime );
		// Restarting the turn timer makes the patrol pause for _Delay after a knockback.
		_hitObstacleTime = Time.time;
	}
}
