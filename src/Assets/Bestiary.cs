/*
 * Holds the enemy objects, which Battle looks up by index in OBJtab.
 */
using UnityEngine;

public class Bestiary : MonoBehaviour 
{
	public GameObject[] OBJtab;

	void Start () 
	{
	
	}
}
