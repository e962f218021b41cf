/*
 * Lets the owner push tiles. When the controller reports contact on one side and the matching
 * arrow key is held, a ray from half a unit above the position looks one unit sideways on the
 * Pushable layers. Any MovableTile it hits is pushed that way, and right is checked before left.
 */
using UnityEngine;

public class Interaction : MonoBehaviour
{
    public LayerMask Pushable;

    CharacterController2D _controller;
    BoxCollider2D _collider;

    Vector2 _rayOffset = new Vector2(0, .5f);

    void Awake()
    {
        _controller = GetComponent<CharacterController2D>();
        _collider = GetComponent<BoxCollider2D>();
    }

    void Start()
    {
    }

    void Update()
    {
        bool right = _controller.collisionState._Right && Input.GetKey(KeyCode.RightArrow);
        bool left = _controller.collisionState._Left && Input.GetKey(KeyCode.LeftArrow);

        Vector2 rayStart = new Vector2(transform.position.x, transform.position.y) + _rayOffset;

        if (right)
        {
            // Draws a green debug line of the same one-unit length as the ray.
            DrawRay(rayStart, new Vector2(1f, 0f), Color.green);
            RaycastHit2D hit = Physics2D.Raycast(rayStart, new Vector2(1f, 0f), 1f, Pushable);
            if (hit)
            {
                MovableTile t = hit.collider.gameObject.GetComponent<MovableTile>();
                // Hits on objects without a MovableTile are ignored.
                if (t != null)
                    t.Push(1f);
            }
        }
        else if (left)
        {
            DrawRay(rayStart, new Vector2(-1f, 0f), Color.green);
            RaycastHit2D hit = Physics2D.Raycast(rayStart, new Vector2(-1f, 0f), 1f, Pushable);
            if (hit)
            {
                MovableTile t = hit.collider.gameObject.GetComponent<MovableTile>();
                if (t != null)
                    t.Push(-1f);
            }
        }
    }

    /// <summary>
    /// Routes every debug ray through Debug.DrawRay from a single place.
    /// </summary>
    private void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
        Debug.DrawRay(start, dir, color);
    }
}
