/*
 * Tells the Door on any Entry-tagged object exactly at the given position to send the next scene.
 */
using UnityEngine;

public class ExitMap : MonoBehaviour {	
	private GameObject[] gos;

	public void IsExit(Vector3 direction)
	{	
		gos = GameObject.FindGameObjectsWithTag("Entry");
		foreach (GameObject go in gos)
		{			
			if(go.transform.position == direction)
			{
				go.GetComponent<Door>().SendNextScene();
			}			
		}
	}
}
