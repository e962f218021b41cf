/*
 * Declares an empty MonoBehaviour; attaching it adds no behavior of its own.
 */
using UnityEngine;

public class Tileset : MonoBehaviour {

}
