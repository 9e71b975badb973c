/*
 * Stores a destination position, player orientation and scene name, and passes them to
 * GameControl.SpawnHero. The controller is the last GameController-tagged object found in Start.
 */
using UnityEngine;

public class Door : MonoBehaviour 
{
	public Vector3 newPos;
	public int orientationPlayer;
	public string scene;
	public GameObject conditionGO;

	private GameObject[] gos;
	private GameObject gamecontrol;
	
	void Start()
	{
		gos = GameObject.FindGameObjectsWithTag("GameController");
		foreach(GameObject go in gos)
		{
			gamecontrol = go.gameObject;
		}
	}

	public void SendNextScene()
	{
		gamecontrol.GetComponent<GameControl>().SpawnHero(newPos, orientationPlayer, scene);
	}
}
