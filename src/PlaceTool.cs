/*
 * After SetPrefab supplies a prefab, left mouse places it on the cursor's grid cell. It is
 * replaced as a tile if it has a Block component, and as an actor if it has an Actor component.
 * Right mouse clears both the tile and the actor in that cell. Input is ignored while the mouse is
 * over the palette or outside the level's inner area.
 */
using UnityEngine;

public class PlaceTool : MonoBehaviour {
	
	public Palette UIPalette;
	
	private GameObject _prefab = null;
	
	public void SetPrefab(GameObject prefab) {
		_prefab = prefab;
	}
	
	// Update is called once per frame
	void Update () {
		if (!_prefab)
			return;
		
		int xpos = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
		int ypos = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
		
		// Accepted range is x from 0 to LevelWidth-2 and y from 1 to LevelHeight-2. For example,
		// with LevelHeight 10, y must be 1 through 8.
		if (!UIPalette.GetMouseOver() && xpos >= 0 && ypos > 0 && ypos < MapManager.Instance.LevelHeight - 1 && xpos < MapManager.Instance.LevelWidth - 1)
		{
			if (Input.GetMouseButton(0))
			{
				// Block
				Block block = _prefab.GetComponent<Block>();
				if (block != null) {
					if (MapManager.Instance.GetTile(xpos,ypos))
					{
						Block tmp  = MapManager.Instance.GetTile(xpos,ypos); 
						
						Destroy(tmp.gameObject);
					}
					
					Instantiate(_prefab,new Vector3(xpos,ypos,0), Quaternion.identity);
				}
				
				// Actors
				Actor actor = _prefab.GetComponent<Actor>();
				if (actor != null) {
					if (MapManager.Instance.GetActor(xpos,ypos))
					{
						Actor tmp  = MapManager.Instance.GetActor(xpos,ypos); 
						
						Destroy(tmp.gameObject);
					}
					
					Instantiate(_prefab,new Vector3(xpos,ypos,0), Quaternion.identity);
				}
			}
			
			if (Input.GetMouseButton(1))
			{
				int xpos2 = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
				int ypos2 = (int)Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
				
				MapManager.Instance.RemoveTile(xpos2,ypos2);
				MapManager.Instance.RemoveActor(xpos2,ypos2);
			}
		}
	}
}
