/*
 * Left mouse places the platform prefab on the grid cell under the cursor, replacing any tile
 * already there. Right mouse removes the tile at that cell.
 */
using UnityEngine;

public class PlacePlatformTool : MonoBehaviour {
	
	public GameObject PlatformTile;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButton(0))
		{
			// The cast truncates toward zero, so positions just left of or below the origin also
			// map to cell 0.
			int xpos = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			int ypos = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).y;

			if (MapManager.Instance.GetTile(xpos,ypos))
			{
				Block tmp  = MapManager.Instance.GetTile(xpos,ypos); 
				
				Destroy(tmp.gameObject);
			}
			
			Instantiate(PlatformTile,new Vector3(xpos,ypos,0), Quaternion.identity);
		}
		
		if (Input.GetMouseButton(1))
		{
			int xpos = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			int ypos = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
			
			MapManager.Instance.RemoveTile(xpos,ypos);
		}
	}
}
