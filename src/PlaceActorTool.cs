/*
 * Left mouse places the actor prefab on the grid cell under the cursor, replacing any actor
 * already there. Right mouse removes the actor at that cell.
 */
using UnityEngine;

public class PlaceActorTool : MonoBehaviour {
	
	public GameObject ActorPrefab;
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButton(0))
		{
			// The cast truncates toward zero, so world x of -0.5 and 0.5 both map to cell 0.
			int xpos = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			int ypos = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).y;

			if (MapManager.Instance.GetActor(xpos,ypos))
			{
				Actor tmp  = MapManager.Instance.GetActor(xpos,ypos); 
				
				Destroy(tmp.gameObject);
			}
			
			Instantiate(ActorPrefab,new Vector3(xpos,ypos,0), Quaternion.identity);
		}
		
		if (Input.GetMouseButton(1))
		{
			int xpos = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			int ypos = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
			
			MapManager.Instance.RemoveActor(xpos,ypos);
		}
	}
}
