/*
 * Holds item objects; scene scripts such as ForgeEvents append to inventoryList.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameInventory : MonoBehaviour 
{
	public GameObject[] OBJtab;
	public List<GameObject> inventoryList  = new List<GameObject>();
	void Start () 
	{
	}
}
