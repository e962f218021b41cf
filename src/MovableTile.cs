/*
 * Makes a tile that starts falling under its own gravity once a chosen trigger condition is met.
 * It can also be pushed horizontally to a whole-number-based target x. FixedUpdate tests the
 * condition on each step, and activation only ever sets _isActive to true, so a tile that has
 * started falling keeps falling. Push only records a target, and FixedUpdate then eases the tile
 * toward it.
 */
using UnityEngine;

[RequireComponent( typeof( CharacterController2D ) )]
public class MovableTile : MonoBehaviour
{
	// how this tile receives movement force
	public enum FallCondition
	{
		Always = 0, // as soon as level is loaded
		OnWalk, // the moment the player steps on it
		OnTouch, // when it touches anything
		OnPassBelow, // as soon as the player passes this block
	}

	public enum PushDirection
	{
		Left,
		Right
	}

	private CharacterController2D _controller;
	private Collider2D _collider;

	/// <summary>
	/// have we triggered the fall condition
	/// </summary>
	private bool _isActive = false;

	private float _becameActive;

	// INFLUENCE

	public LayerMask _Trigger;

	public FallCondition _Condition;

	// PHYSICS

	public float _Gravity = -60f;

	public float _Delay = 0.1f;

	public float _Range = 5;

	/// <summary>
	/// Rays start half a unit along each axis from the transform position.
	/// </summary>
	private Vector2 _rayOffset = new Vector2( 0.5f, 0.5f );

	private bool _isMovingFromPush = false;
	private float _pushDistance = 0;
	private Vector3 _pushStart;
	private Vector3 _pushEnd;
	private Vector3 _pushAmount;

	void Awake()
	{
		_controller = GetComponent<CharacterController2D>();
		_collider = GetComponent<Collider2D>();
	}

	void FixedUpdate()
	{
		// Calculate fall condition influence
		var blockCenter = new Vector2( transform.position.x, transform.position.y ) + _rayOffset;
		// On walk: a trigger-layer object must touch the collider and be within one unit directly
		// above the ray start.
		var isActiveOnWalk = _Condition == FallCondition.OnWalk && !_isActive && _collider.IsTouchingLayers( _Trigger ) && Physics2D.Raycast( blockCenter, new Vector2( 0, 1 ), 1, _Trigger );
		// On pass below: anything in a trigger layer within _Range directly below.
		var isActiveOnPass = _Condition == FallCondition.OnPassBelow && !_isActive && Physics2D.Raycast( blockCenter, new Vector2( 0, -1 ), _Range, _Trigger );
		var isActiveOnTouch = _Condition == FallCondition.OnTouch && !_isActive && _collider.IsTouchingLayers( _Trigger );

		if((_Condition == FallCondition.Always && !_isActive) || isActiveOnTouch || isActiveOnPass || isActiveOnWalk)
		{
			// Activation
			_isActive = true;
			_becameActive = Time.time;
		}

		if(_isActive)
		{
			// Falling starts _Delay seconds after activation.
			if(_becameActive + _Delay < Time.time)
			{
				var velocity = _controller.velocity;
				velocity.y += _Gravity * Time.deltaTime;
				_controller.Move( velocity * Time.deltaTime );
			}
		}

		// UPDATE PUSH

		if(_isMovingFromPush)
		{
			var pushEndDiff = _pushEnd - transform.position;
			
			// Closes 10% of the remaining distance per step and snaps once within 0.1: a gap of 1
			// unit takes about 22 steps, since 0.9^22 is below 0.1.
			if(pushEndDiff.magnitude < 0.1f)
			{
				_controller.Move( pushEndDiff );
				_controller.Move( Vector3.zero );
				_isMovingFromPush = false;
			}
			else
			{
				_controller.Move( pushEndDiff*0.1f );
			}
		}
	}

	public void Push(float pushDistance)
	{
		// Ignored while a push is in progress or when nothing is below the tile.
		if(!_isMovingFromPush && _controller.collisionState._Below)
		{
			_pushDistance = pushDistance;
			_pushStart = transform.position;
			// The target counts from the floor of the current x: x = 3.7 with distance 1 ends at
			// 4, not 4.7.
			_pushEnd = new Vector3(Mathf.Floor(_pushStart.x) + _pushDistance, transform.position.y, transform.position.z);
			var pushAmount = _pushEnd - _pushStart;
			Debug.Log(pushAmount);
			_isMovingFromPush = true;
		}
	}
}
