/*
 * Each frame this moves the object by a fraction of the camera position, which makes it act as a
 * parallax layer.
 */
using System;
using UnityEngine;

public class ParallaxScroller : MonoBehaviour
{
    public Camera Camera;
    public float   DisplacementFactor;
    public Vector2 offset;
    
    private Vector3 initialPosition;
    
    void Start()
    {
        if (Camera == null)
            throw new NullReferenceException("No Camera attached");
        if (!Camera.orthographic)
            Debug.LogWarning("Camera " + Camera + " should be orthographic.");
        
        initialPosition = transform.position;
    }

    void Update()
    {
        // Example: with DisplacementFactor 0.5 and the camera at x=10, the object sits 5 units
        // right of its start plus offset. Z never changes.
        transform.position = new Vector3(
            initialPosition.x + offset.x+ Camera.transform.position.x * DisplacementFactor,
            initialPosition.y + offset.y+Camera.transform.position.y * DisplacementFactor,
            initialPosition.z);
    }
}
