/*
 * Answers grid queries for the player. IsPathOk decides whether a target position is free, and
 * starts the door fade when the target is an openable Entry. Activate triggers the dialogue,
 * battle or loot of whatever sits at a position. LoadPos must run first, because it sets the
 * blocked positions in compare and takes a snapshot of the PNJMove-tagged objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class IsObstacle : MonoBehaviour {
	
	private GameObject[] gos;
	private Vector3[] compare;	
	public bool canInteract=true;
	public List<GameObject> pnjMoving= new List<GameObject>();

	public void LoadPos(Vector3[] tab)
	{
		compare = tab;
		pnjMoving.Clear();
		gos = GameObject.FindGameObjectsWithTag("PNJMove");
		foreach (GameObject go in gos)
		{
			pnjMoving.Add(go);
		}
	}
	
	public bool IsPathOk(Vector3 direction)
	{
		// Uses Unity's Vector3 ==, which matches nearly equal vectors, so positions are expected
		// to sit on the same grid values.
		foreach (Vector3 pos in compare)
		{
			if (direction == pos)
			{
				return false;
			}
		}

		foreach(GameObject go in pnjMoving)
		{			
			// A moving NPC blocks both the cell it stands in and the cell it is heading to
			// (newPos).
			if(direction == go.transform.position || direction == go.GetComponent<PNJMoving>().newPos)
			{
				return false;
			}
		}

		gos = GameObject.FindGameObjectsWithTag("PNJ");
		foreach (GameObject go in gos)
		{			
			if(go.transform.position == direction)
			{
				return false;
			}			
		}

		gos = GameObject.FindGameObjectsWithTag("Entry");
		foreach (GameObject go in gos)
		{			
			if(go.transform.position == direction)
			{
				// An openable door lets the move through and starts the fade; a locked door blocks
				// it.
				if(go.GetComponent<Door>().conditionGO.GetComponent<Conditions>().CanOpenDoor())
				{
					GameObject game=GameObject.Find ("Game Control");
					game.GetComponent<GameControl>().panelFade.SetActive(true);
					game.GetComponent<GameControl>().panelFade.GetComponent<FadeDoor>().StartTimer();
				}
				else
				{
					return false;	
				}
			}			
		}
		return true;
	}

	public void Activate (Vector3 direction)
	{		
		gos = GameObject.FindGameObjectsWithTag("PNJ");
		foreach (GameObject go in gos)
		{			
			if(go.transform.position == direction && canInteract == true)
			{				
				// Clearing canInteract lets at most one dialogue or battle start per call. It
				// stays false until reset elsewhere, as GameControl.EndBattle does.
				canInteract=false;
				go.GetComponent<PNJ>().StartDialogue();				
			}
		}
		foreach (GameObject go in pnjMoving)
		{			
			if(go.transform.position == direction && canInteract == true)
			{				
				canInteract=false;
				go.GetComponent<PNJ>().StartDialogue();				
			}
		}

		gos = GameObject.FindGameObjectsWithTag("Battle");
		foreach (GameObject go in gos)
		{			
			if(go.transform.position == direction && canInteract == true)
			{				
				canInteract=false;
				go.GetComponent<BeginBattle>().StartBattle();				
			}
		}

		gos = GameObject.FindGameObjectsWithTag("Weapon");
		foreach (GameObject go in gos)
		{			
			if(go.transform.position == direction && canInteract == true)
			{				
				go.GetComponent<WeaponLoot>().StartLoot();				
			}
		}
	}
}
