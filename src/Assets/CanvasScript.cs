/*
 * Holds the dialogue UI parts and keeps this canvas alive across scene loads.
 */
using UnityEngine;

public class CanvasScript : MonoBehaviour 
{
	public GameObject dialogue;
	public GameObject text;
	public GameObject imagePlayer;
	public GameObject imagePNJ;
	public GameObject namePlayer;
	public GameObject namePNJ;

	void Awake()
	{
		DontDestroyOnLoad(this);
	}
}
