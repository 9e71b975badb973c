/*
 * Keeps the camera centered on the Player-tagged object at a fixed z of -10. FindPlayer keeps the
 * last match found and can be called again to pick up a new one.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour 
{
	private GameObject[] gos;
	private GameObject player;
	private Vector3 newPos = new Vector3(0, 0, 0);
	private float cameraZ = -10;
	
	void Start()
	{
		FindPlayer();
	}
	
	public void FindPlayer()
	{
		gos = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject go in gos)
		{
			player = go.gameObject;
		}
	}
	
	void Update()
	{
		if(player != null)
		{
			newPos = player.transform.position;
			newPos.z = cameraZ;
			transform.position = newPos;
		}
	}
}
