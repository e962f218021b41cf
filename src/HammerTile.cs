/*
 * Drives a block that rises slowly until it touches something above. It waits _Delay seconds, then
 * drops fast until it lands, and rises again after a quarter of _Delay. CharacterController2D's
 * collision flags pick the phase, and the resulting movement goes to its Move in every physics
 * step.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController2D))]
public class HammerTile : MonoBehaviour
{
    public enum HammerDirection
    {
        Down,
        Up,
        Left,
        Right
    }

    private CharacterController2D _controller;
    private Collider2D _collider;

    public float _Gravity = -5f;
    public float _Delay = .1f;
    public float _Range = 5f;
    public LayerMask _Trigger;

    private float arrivedAtTop;
    private float arrivedAtBottom;
    private bool isFallingDown = false;

    void Awake()
    {
        _controller = GetComponent<CharacterController2D>();
        _collider = GetComponent<Collider2D>();
    }

    /// <summary>This is kept in FixedUpdate to make sure the Movement is properly executed.</summary>
    void FixedUpdate()
    {
        Vector3 movement = _controller.velocity;

        if (_controller.collisionState._Above)
        {
            // Touching the ceiling discards the carried velocity and starts the wait before the
            // drop.
            movement = Vector3.zero;
            arrivedAtTop = Time.time;
            isFallingDown = true;
        }

        if (_controller.collisionState._Below)
        {
            arrivedAtBottom = Time.time;
            isFallingDown = false;
        }

        if (isFallingDown && arrivedAtTop + _Delay < Time.time)
        {
            // Falling is ten times faster than rising. With _Gravity at -5 and a 0.02 s step, this
            // gives -1 per step against 0.1 while rising.
            movement.y = _Gravity * Time.fixedDeltaTime * 10f;
        }
        else
            if (!isFallingDown && arrivedAtBottom + _Delay * .25f < Time.time)
        {
            movement.y = -_Gravity * Time.fixedDeltaTime;
        }
        else
        {
            // During either wait, the block stays still.
            movement = Vector3.zero;
        }


        _controller.Move(movement);
    }
}
