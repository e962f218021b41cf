/*
 * Registers this object's Block component with the MapManager singleton once, when Start runs.
 */
using UnityEngine;

public class Entrance : MonoBehaviour
{

    void Start()
    {
        Debug.Log("Add Entrnace");
        MapManager.Instance.AddEntrance(GetComponent<Block>());
    }

    void Update()
    {

    }
}
