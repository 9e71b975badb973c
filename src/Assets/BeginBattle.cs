/*
 * Sends this trigger's enemy ids and battle id to GameControl.StartBattle, using the controller
 * found by name in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeginBattle : MonoBehaviour 
{
	public int id;
	private GameObject gc;
	public List<int> enemiesID = new List<int>();

	private void Start()
	{
		gc = GameObject.Find("Game Control");
	}
	
	public void StartBattle()
	{
		gc.GetComponent<GameControl>().StartBattle(enemiesID, id);
	}
}
