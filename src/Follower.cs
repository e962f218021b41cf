/*
 * Moves this object in each physics step, either easing it toward the player or panning it with
 * WASD. While MapManager has a player, the target is refreshed every step. Following resumes when
 * an arrow key is held or the player has just reappeared. With FreeCamera set, any WASD key turns
 * following off. When the player disappears, the loss time is recorded and following stops until a
 * player exists again.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Follower : MonoBehaviour
{
    public Transform _Target;
    public float _Speed = 10f;
    public float _Delay = 1f;

    float _targetLoss;
    bool _following = true;
    bool _hadTargetLastFrame = false;
    public bool FreeCamera = false;

    void Start()
    {
    }

    void FixedUpdate()
    {
        if (FreeCamera)
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
                _following = false;

        if (MapManager.Instance.Player != null)
        {
            _Target = MapManager.Instance.Player.transform;
            if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
                _following = true;
            if (!_hadTargetLastFrame)
                _following = true;
            _hadTargetLastFrame = true;
        }
        else
        {
            if (_hadTargetLastFrame)
                _targetLoss = Time.time;
            _hadTargetLastFrame = false;
            _following = false;
        }

        if (_following)
        {
            Vector3 pos = _Target.position;
            pos.z = transform.position.z;
            // Keeps the view inside the level using the main camera's orthographic size. For
            // example, a size of 5 gives a minimum x of 5*1.75-1.5 = 7.25.
            pos.x = Mathf.Clamp(pos.x, Camera.main.orthographicSize * 1.75f - 1.5f, MapManager.Instance.LevelWidth - Camera.main.orthographicSize * 1.77f + 1.5f);
            // The y range runs from the orthographic size up to LevelHeight+16 minus that size.
            pos.y = Mathf.Clamp(pos.y, Camera.main.orthographicSize, MapManager.Instance.LevelHeight + 16f - Camera.main.orthographicSize);

            // Each step covers only a fraction of the remaining distance, so the motion eases in
            // rather than snapping.
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 5f);
        }
        else
        {
            // This runs whenever following is off, including when there is no player, moving the
            // object at _Speed units per second.
            if (Input.GetKey(KeyCode.S))
                transform.position += Vector3.down * Time.deltaTime * _Speed;
            if (Input.GetKey(KeyCode.D))
                transform.position += Vector3.right * Time.deltaTime * _Speed;
            if (Input.GetKey(KeyCode.A))
                transform.position += Vector3.left * Time.deltaTime * _Speed;
            if (Input.GetKey(KeyCode.W))
                transform.position += Vector3.up * Time.deltaTime * _Speed;
        }
    }
}
