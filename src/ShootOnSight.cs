/*
 * Each frame this casts rays in the enabled directions, in the order up, down, left, right, and
 * fires Weapon at the first enemy found. The rays also stop at BlockingMask layers, so a blocker
 * in front hides any enemy behind it.
 */
using UnityEngine;

public class ShootOnSight : MonoBehaviour {
    [BitMask(typeof(RayDirection))]
    public RayDirection Directions;
    public LayerMask    EnemyMask;
    public LayerMask    BlockingMask;
    public Ranged       Weapon;

    private Vector3     RaycastOffset;

    public float VisibleRange = 10f;
    public bool  IsBlock = true;
	
	void Start () {
		if (GetComponent<Block>() == null)
			IsBlock = false;
		
		// Blocks cast from (0.5, 0.5) above their position, and other objects from 0.5 up only.
		// IsBlock is forced false when no Block component exists, but an Inspector value of false
		// is never turned true.
		RaycastOffset = new Vector3(0,0.5f);
		if (IsBlock) RaycastOffset = new Vector3(0.5f,0.5f);
	}

    public GameObject SeekTarget() {
        // Directions is a bit mask, so any combination of rays can be active, and each check tests
        // one bit.
        if ((Directions & RayDirection.Up) == RayDirection.Up)
        {
            Debug.DrawRay(transform.position + RaycastOffset, transform.up, Color.white);

            RaycastHit2D hit = Physics2D.Raycast((Vector2)(transform.position + RaycastOffset), (Vector2)transform.up, VisibleRange, EnemyMask|BlockingMask);

            if (hit.collider != null)
            {
                // OR-ing the hit layer's bit into EnemyMask leaves the mask unchanged only if that
                // bit was already set. Example: mask 0b1000 with layer 3 stays 0b1000, a match;
                // with layer 4 it becomes 0b11000, no match.
                if ((int)EnemyMask == ((int)EnemyMask |(1 << hit.collider.gameObject.layer)))
                {
                    return hit.collider.gameObject;                 
                }
            }
        }

        if ((Directions & RayDirection.Down) == RayDirection.Down)
        {
            Debug.DrawRay(transform.position + RaycastOffset, (transform.up * -1), Color.white);

            RaycastHit2D hit = Physics2D.Raycast((Vector2)(transform.position + RaycastOffset), (Vector2)(transform.up * -1), VisibleRange, EnemyMask | BlockingMask);

            if (hit.collider != null)
            {
                if ((int)EnemyMask == ((int)EnemyMask | (1 << hit.collider.gameObject.layer)))
                {
                    return hit.collider.gameObject;
                }
            }
        }

        if ((Directions & RayDirection.Left) == RayDirection.Left)
        {
            Debug.DrawRay(transform.position + RaycastOffset, (transform.right * -1), Color.white);

            RaycastHit2D hit = Physics2D.Raycast((Vector2)(transform.position + RaycastOffset), (Vector2)(transform.right * -1), VisibleRange, EnemyMask | BlockingMask);

            if (hit.collider != null)
            {
                if ((int)EnemyMask == ((int)EnemyMask | (1 << hit.collider.gameObject.layer)))
                {
                    return hit.collider.gameObject;
                }
            }
        }

        if ((Directions & RayDirection.Right) == RayDirection.Right)
        {
            Debug.DrawRay(transform.position + RaycastOffset, transform.right, Color.white);

            RaycastHit2D hit = Physics2D.Raycast((Vector2)(transform.position + RaycastOffset), (Vector2)transform.right, VisibleRange, EnemyMask | BlockingMask);

            if (hit.collider != null)
            {
                if ((int)EnemyMask == ((int)EnemyMask | (1 << hit.collider.gameObject.layer)))
                {
                    return hit.collider.gameObject;
                }
            }
        }

        // Returns null when no enabled ray reaches an enemy within VisibleRange before hitting a
        // blocker.
        return null;
    }
	
	// Update is called once per frame
	void Update () {
        GameObject target = SeekTarget();

        if (target != null)
            Weapon.Trigger(target);
	}
}
