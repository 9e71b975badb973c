/*
 * Attaches an integer ID, set in the Inspector, to a GameObject.
 */
using UnityEngine;

public class ArrowID : MonoBehaviour
{
	public int ID;

}
