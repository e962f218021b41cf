/*
 * Each physics step this rotates the object toward Target, lerping its z angle by TurnRate times
 * the step length, so a higher TurnRate turns it faster.
 */
using UnityEngine;

public class ProjectileHoming : MonoBehaviour
{
    public GameObject Target;
    public float      TurnRate;

    public void SetTarget(GameObject t) {
        Target = t;
    }

    void FixedUpdate() {
        if (Target) {
            Vector3 dir = Target.transform.position - transform.position;
            float a1 = transform.rotation.eulerAngles.z;
            float a2 = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            float a = Mathf.LerpAngle(a1, a2, Time.fixedDeltaTime * TurnRate);
            transform.rotation = Quaternion.AngleAxis(a, Vector3.forward);
        }
    }
}
