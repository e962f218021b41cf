/*
 * Moves a box-collided object by a delta, sweeping x and then y against the bounds of platformMask
 * colliders in the swept area and shortening each step to the nearest one in its way. Move then
 * rebuilds the collision flags and velocity from what was actually moved. Trigger messages are
 * passed on as events.
 */
using System;
using UnityEngine;

// Moves its object by a delta, stopping flush against the colliders on platformMask.
// An edge collider (a one-way platform) stops it only when it comes down onto it from above.
[RequireComponent(typeof(BoxCollider2D))]
public class CharacterController2D : MonoBehaviour
{
	public class CharacterCollisionState2D
	{
		public bool _Right, _Left, _Above, _Below;
		public bool _BecameGroundedThisFrame, _WasGroundedLastFrame;
	}

	private const float Skin = 0.001f;

	public LayerMask platformMask;
	public CharacterCollisionState2D collisionState = new CharacterCollisionState2D();
	public Vector3 velocity;

	public event Action<Collider2D> onTriggerEnterEvent;
	public event Action<Collider2D> onTriggerStayEvent;
	public event Action<Collider2D> onTriggerExitEvent;

	private BoxCollider2D _box;

	public bool IsGrounded
	{
		get { return collisionState._Below; }
	}

	void Awake()
	{
		_box = GetComponent<BoxCollider2D>();
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if (onTriggerEnterEvent != null) onTriggerEnterEvent(c);
	}

	void OnTriggerStay2D(Collider2D c)
	{
		if (onTriggerStayEvent != null) onTriggerStayEvent(c);
	}

	void OnTriggerExit2D(Collider2D c)
	{
		if (onTriggerExitEvent != null) onTriggerExitEvent(c);
	}

	public void Move(Vector3 deltaMovement)
	{
		bool wasGrounded = collisionState._Below;
		Vector3 start = transform.position;

		// X is applied before y is swept, so the y sweep tests the box at its new x.
		float dx = Sweep(0, deltaMovement.x);
		transform.position += new Vector3(dx, 0, 0);
		float dy = Sweep(1, deltaMovement.y);
		transform.position += new Vector3(0, dy, deltaMovement.z);

		// The flags are rebuilt on every move, and a side counts only if this move was cut short
		// toward it. Moving down by 0.1 onto a floor 0.03 below gives dy -0.03 > -0.1, so _Below
		// is set.
		collisionState = new CharacterCollisionState2D();
		collisionState._Right = deltaMovement.x > 0 && dx < deltaMovement.x;
		collisionState._Left = deltaMovement.x < 0 && dx > deltaMovement.x;
		collisionState._Above = deltaMovement.y > 0 && dy < deltaMovement.y;
		collisionState._Below = deltaMovement.y < 0 && dy > deltaMovement.y;
		collisionState._WasGroundedLastFrame = wasGrounded;
		collisionState._BecameGroundedThisFrame = collisionState._Below && !wasGrounded;
		// The actual movement, divided by this frame's time.
		velocity = (transform.position - start) / Time.deltaTime;
	}

	// how far the box goes along an axis (0 x, 1 y) before it touches a collider in its way
	private float Sweep(int axis, float distance)
	{
		if (distance == 0)
			return 0;

		Bounds own = _box.bounds;
		Vector3 step = axis == 0 ? new Vector3(distance, 0, 0) : new Vector3(0, distance, 0);
		Vector3 from = own.min, to = own.max;
		// The searched area is the box stretched by the step on the side it moves toward.
		if (distance < 0) from += step;
		else to += step;

		foreach (Collider2D c in Physics2D.OverlapAreaAll(from, to, platformMask))
		{
			Bounds other = c.bounds;
			// Edge colliders block only a downward y sweep, so the box passes up through them and
			// moves sideways along them.
			if (c.isTrigger || c.gameObject == gameObject || (c is EdgeCollider2D && (axis == 0 || distance > 0)))
				continue;
			// Colliders that overlap on the other axis by no more than Skin, such as a floor just
			// touched while moving sideways, don't block.
			if (!(Get(own.min, 1 - axis) < Get(other.max, 1 - axis) - Skin && Get(own.max, 1 - axis) > Get(other.min, 1 - axis) + Skin))
				continue;

			float gap = distance > 0 ? Get(other.min, axis) - Get(own.max, axis) : Get(own.min, axis) - Get(other.max, axis);
			// A box already inside a collider by more than Skin is not stopped by it.
			if (gap < -Skin)
				continue; // already inside it: let it out
			// The distance only shrinks. Moving right by 0.5 toward walls 0.4 and 0.2 away ends at
			// 0.2, in either order; a gap between -Skin and 0 gives 0.
			gap = Mathf.Clamp(gap, 0, Mathf.Abs(distance));
			distance = distance > 0 ? gap : -gap;
		}
		return distance;
	}

	private static float Get(Vector3 v, int axis)
	{
		return axis == 0 ? v.x : v.y;
	}
}
