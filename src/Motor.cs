/*
 * Drives a player character each physics step from the arrow keys. It starts from the
 * CharacterController2D's current velocity and chooses ladder movement or normal movement, which
 * covers running, wall sliding, wall jumping, ground jumping and gravity. It then passes velocity
 * times deltaTime to Move and copies the collision state into the animator. The trigger handlers
 * keep a count of overlapping ladder blocks, and FixedUpdate reads that count. The "last frame"
 * flags are saved at the end of each step so the next step can detect transitions. Knockback and
 * Cooldown set a timestamp until which all key input reads as released.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( CharacterController2D ) )]
public class Motor : MonoBehaviour
{
	public Text Console;

	public float _TargetJumpHeight = 2;
	public float _RunSpeed = 1;
	public float _Gravity = -15;
	public float _WallJumpDelay = 0.25f;
	/// <summary>
	/// Time of the last wall jump; for _WallJumpDelay seconds after it, further wall jumps are
	/// blocked and the post-jump clamp applies.
	/// </summary>
	private float _lastWallJumpTS = 0;
	private bool _becameWallSlidingThisFrame = false;
	private bool _isWallSliding = false;
	private bool _wasWallSlidingLastFrame = false;
	/// <summary>
	/// Time the controller last reported becoming grounded; a ground jump needs 0.1 s to have
	/// passed since then.
	/// </summary>
	private float _becameGrounded = 0;

	public Animator targetAnimator;
	public GameObject _JumpFX;
	public GameObject _LandFX;
	public bool EnableWallJump;

	// LADDER
	private bool _becameUsingLadderThisFrame = false;
	private CharacterController2D _controller;
	private bool _isNearLadder = false;
	private bool _isUsingLadder = false;
	private bool _wasNearLadderLastFrame = false;
	private bool _wasUsingLadderLastFrame = false;
	/// <summary>
	/// X position of the most recently entered ladder block; the snap below aims for this plus half
	/// a unit.
	/// </summary>
	private float _ladderX;
	private bool _hasJumpedOffLadder = false;
	private bool _lockLadderXMovement = true;
	/// <summary>
	/// Number of ladder triggers currently overlapped; above zero means near a ladder, and zero
	/// resets all ladder state.
	/// </summary>
	private int _ladderCollisionCount = 0;

	// MISC
	private float _cooldown = 0;

	void Awake()
	{
		_controller = GetComponent<CharacterController2D>();
	}

	void OnEnable()
	{
		// Subscribed here and removed in OnDisable so handlers are not added twice if the
		// component is re-enabled.
		_controller.onTriggerEnterEvent += HandleLadderEnter;
		_controller.onTriggerStayEvent += HandleLadderStay;
		_controller.onTriggerExitEvent += HandleLadderExit;
	}

	void OnDisable()
	{
		_controller.onTriggerEnterEvent -= HandleLadderEnter;
		_controller.onTriggerStayEvent -= HandleLadderStay;
		_controller.onTriggerExitEvent -= HandleLadderExit;
	}

	void HandleLadderEnter( Collider2D c )
	{
		if(c.GetComponent<Block>() != null && c.GetComponent<Block>().Type == PlatformType.Ladder)
		{
			// A counter rather than a bool, so moving between adjacent ladder blocks does not drop
			// the ladder while one trigger is exited and another is still overlapped.
			_ladderCollisionCount++;
			_ladderX = c.transform.position.x;
		}
	}

	void HandleLadderStay( Collider2D c )
	{
		Block block = c.GetComponent<Block>();

		if(block != null && block.Type == PlatformType.Ladder)
		{

		}
	}

	void HandleLadderExit( Collider2D c )
	{
		Block block = c.GetComponent<Block>();

		if(block != null && block.Type == PlatformType.Ladder)
		{
			_ladderCollisionCount--;
		}
	}

	void FixedUpdate()
	{
		var velocity = _controller.velocity;

		var isLeftPressed = Input.GetKey( KeyCode.LeftArrow );
		var isRightPressed = Input.GetKey( KeyCode.RightArrow );
		var isLeftDown = Input.GetKeyDown( KeyCode.LeftArrow );
		var isRightDown = Input.GetKeyDown( KeyCode.RightArrow );
		var isUpPressed = Input.GetKey( KeyCode.UpArrow );
		var isUpDown = Input.GetKeyDown( KeyCode.UpArrow );
		var isDownPressed = Input.GetKey( KeyCode.DownArrow );
		var isDownDown = Input.GetKeyDown( KeyCode.DownArrow );

		bool isHorizontalPressed = isLeftPressed || isRightPressed;
		bool isHorizontalDown = isLeftDown || isRightDown;

		var isVerticalPressed = isUpPressed || isDownPressed;
		var isVerticalDown = isUpDown || isDownDown;

		// ANIMATION HELPERS
		var isReleaseHorizontalInput = Input.GetKeyUp( KeyCode.LeftArrow ) || Input.GetKeyUp( KeyCode.RightArrow ) || Input.GetKeyUp( KeyCode.DownArrow ) || Input.GetKeyUp( KeyCode.UpArrow );

		// During a knockback or cooldown all input flags are cleared, so only momentum and gravity
		// act.
		if(_cooldown > Time.time)
		{
			isReleaseHorizontalInput = isVerticalDown = isVerticalPressed = isHorizontalDown = isHorizontalPressed = isUpDown = isDownDown = isUpPressed = isDownPressed = isRightDown = isLeftDown = isLeftPressed = isRightPressed = false;
		}

		// do we want to grab the ladder now or not?
		if(_ladderCollisionCount == 0)
		{
			// No ladder overlap: clear ladder use, allow grabbing again after a jump-off, and
			// re-lock horizontal ladder movement for the next grab.
			_isNearLadder = false;
			_isUsingLadder = false;
			_hasJumpedOffLadder = false;
			_lockLadderXMovement = true;
		}

		if(_ladderCollisionCount > 0)
		{
			_isNearLadder = true;
		}

		if(_isNearLadder)
		{
			// automatically enter ladder if on top of its entry
			if(isVerticalPressed || _controller.collisionState._WasGroundedLastFrame || _wasWallSlidingLastFrame)
			{
				_isUsingLadder = true;
			}
		}

		// jumping off ladder
		if(_hasJumpedOffLadder)
		{
			_isUsingLadder = false;
		}

		// The ladder was released this step; holding up plus a direction turns that into a full
		// jump, and _hasJumpedOffLadder keeps the ladder released until every ladder trigger has
		// been left.
		if(_wasUsingLadderLastFrame && !_isUsingLadder)
		{
			if(isUpPressed)
			{
				if(isRightPressed || isLeftPressed)
				{
					// Launch speed that reaches _TargetJumpHeight under _Gravity: with height 2
					// and gravity -15, sqrt(2*2*15) is about 7.75.
					velocity.y = Mathf.Sqrt( 2f * _TargetJumpHeight * -_Gravity );
					_hasJumpedOffLadder = true;
					Debug.Log( "Ladder Jump" );
				}
			}
		}

		// move
		if(_isUsingLadder)
		{
			// On a ladder there is no gravity or carried momentum, so the character stays still
			// unless a key moves it.
			velocity.y = 0;
			velocity.x = 0;

			// get off the ladder
			if(isHorizontalDown || isVerticalDown || isReleaseHorizontalInput || _controller.collisionState._WasGroundedLastFrame)
				_lockLadderXMovement = false;

			// snap to ladder
			if(isVerticalPressed)
			{
				// Proportional pull toward the ladder: ladder at 3 and player at 3.2 gives (3.5 -
				// 3.2) * 10 = 3 units/s toward x = 3.5.
				float moveX = _ladderX+0.5f - transform.position.x;
				velocity.x = moveX*10;
			}

			// if we are moving (not locked in place by bottom ladder snap) move left and right
			if(!_lockLadderXMovement)
			{
				if(isLeftPressed)
				{
					FaceLeft();
					velocity.x = -_RunSpeed * 0.5f;
				}
				else if(isRightPressed)
				{
					FaceRight();
					velocity.x = _RunSpeed * 0.5f;
				}
				else
					velocity.x = Mathf.Lerp( velocity.x, 0, 0.5f );
			}

			// move up and down
			if(isUpPressed)
			{
				velocity.y = _RunSpeed;
			}
			else if(isDownPressed)
			{
				// Climbing down is 1.5 times faster than climbing up.
				velocity.y = -_RunSpeed*1.5f;
			}
		}
		else
		{
			// NORMAL MOVEMENT ON GROUND //

			if(_controller.collisionState._Left)
			{
				// When touching a wall on the left, the left key wins if both keys are held; the
				// other branch gives the right key priority.
				if(isLeftPressed)
				{
					FaceLeft();
					velocity.x = -_RunSpeed;
				}
				else if(isRightPressed)
				{
					FaceRight();
					velocity.x = _RunSpeed;
				}
				else
					velocity.x = Mathf.Lerp( velocity.x, 0, 0.5f );
			}
			else
			{
				if(isRightPressed)
				{
					velocity.x = _RunSpeed;
					FaceRight();
				}
				else if(isLeftPressed)
				{
					velocity.x = -_RunSpeed;
					FaceLeft();
				}
				else
					velocity.x = Mathf.LerpAngle( velocity.x, 0, 0.5f ); // damping
			}

			// WALL JUMP

			if(EnableWallJump)
			{

				// check for a wall slide and apply if this is a new wall slide
				if(!_controller.IsGrounded && ( isRightPressed && _controller.collisionState._Right ||
				   isLeftPressed && _controller.collisionState._Left ))
				{
					_isWallSliding = true;
				}
				else
				{
					_isWallSliding = false;
				}

				// slide on walls
				if(_wasWallSlidingLastFrame && _isWallSliding)
				{
					_becameWallSlidingThisFrame = false;
				}
				else
				{
					_becameWallSlidingThisFrame = true;
				}

				// Checks the velocity the controller actually moved with, so wall sliding only
				// starts once the character is no longer rising.
				if(_controller.velocity.y <= 0)
					if(isRightPressed && _controller.collisionState._Right ||
				   isLeftPressed && _controller.collisionState._Left )
				{
					// Replaces the fall with a slow constant slide while pressing into the wall.
					velocity.y = -0.11f;
				}

				// jump away from the wall
				if(velocity.y <= 0)
				{
					// Wall jump needs up, the delay since the last wall jump, and pressing away
					// from the wall being touched.
					if(isUpPressed && _lastWallJumpTS + _WallJumpDelay < Time.time)
						if(_controller.collisionState._Left && isRightPressed || _controller.collisionState._Right && isLeftPressed)
					{
						Debug.Log( "Wall Jump" );
						velocity.y = Mathf.Sqrt( 2f * _TargetJumpHeight * -_Gravity );
						_lastWallJumpTS = Time.time;
					}
				}
			} // end wall jump

			// JUMP ----
			if(isUpPressed && _controller.IsGrounded)
			{
				// The landing time is recorded only while up is held; the 0.1 s wait stops an
				// instant rebound jump on the landing frame.
				if(_controller.collisionState._BecameGroundedThisFrame)
					_becameGrounded = Time.time;

				if(_becameGrounded + 0.1f < Time.time)
				{
					Debug.Log( "Jump" );
					velocity.y = Mathf.Sqrt( 2f * _TargetJumpHeight * -_Gravity );
					Instantiate( _JumpFX, transform.position, Quaternion.identity );
				}
			}

			// APPLY GRAVITY

			bool isAfterWallJump = _lastWallJumpTS + _WallJumpDelay > Time.time;
			bool isPushingTowardWall = isRightPressed && _controller.collisionState._Right || isLeftPressed && _controller.collisionState._Left;

			// For _WallJumpDelay seconds after a wall jump, pressing back into the wall keeps
			// vertical speed at zero or above before gravity is added.
			if(isAfterWallJump)
			{
				if(isPushingTowardWall)
				{
					// cap velocity to disable jump in spite of falling down
					velocity.y = Mathf.Clamp( velocity.y, 0, 100 );
				}
			}

			velocity.y += _Gravity * Time.deltaTime;

			if(_controller.collisionState._BecameGroundedThisFrame)
				Instantiate( _LandFX, transform.position, Quaternion.identity );
		}

		_controller.Move( velocity * Time.deltaTime );

		// SET ANIMATION

		targetAnimator.SetBool( "IsGrounded", _controller.collisionState._Below || _isUsingLadder );
		targetAnimator.SetBool( "BecameGroundedThisFrame", _controller.collisionState._BecameGroundedThisFrame);
		targetAnimator.SetBool( "WasGroundedLastFrame", _controller.collisionState._WasGroundedLastFrame );
		targetAnimator.SetBool( "IsMoving", _controller.velocity.magnitude > 0.1f );
		targetAnimator.SetBool( "IsWallSliding", _isWallSliding );
		targetAnimator.SetFloat( "VelocityX", _controller.velocity.x );
		targetAnimator.SetFloat( "VelocityY", _controller.velocity.y );

		// Saved last so the next step can compare against this step's results.
		_wasWallSlidingLastFrame = _isWallSliding;
		_wasUsingLadderLastFrame = _isUsingLadder;
	}

	void Knockback(Vector2 force)
	{
		var velocity = _controller.velocity;
		// Pushes against the current horizontal motion: moving right (x > 0) gives -force.x,
		// otherwise +force.x; then locks input for 0.3 s.
		velocity.x = velocity.x > 0 ? -force.x : force.x;
		velocity.y = force.y;

		_controller.Move( velocity * Time.deltaTime );
		_cooldown = Time.time + 0.3f;
	}

	public void Cooldown(float duration)
	{
		Debug.Log("Cooldown");
		_cooldown = Time.time + duration;
	}

	void FaceRight()
	{
		// Identity rotation is the left-facing pose; facing right turns the character 180 degrees
		// about Y.
		transform.eulerAngles = new Vector3( 0, 180, 0 );
	}

	void FaceLeft()
	{
		transform.eulerAngles = new Vector3( 0, 0, 0 );
	}
}
