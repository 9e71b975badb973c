/*
 * Gates a door on areConditionsOK. When the flag is false, the PNJ on this object speaks, and the
 * next Space press calls SaySentenceUnique again.
 */
using UnityEngine;

public class Conditions : MonoBehaviour
{
	public bool areConditionsOK;
	private bool isInSentence;

	public bool CanOpenDoor()
	{
		if(areConditionsOK)
			return true;
		else
		{
			GetComponent<PNJ>().SaySentenceUnique();
			isInSentence = true;
			return false;
		}
	}

	void Update()
	{
		if(isInSentence && Input.GetKeyDown(KeyCode.Space))
		{
			GetComponent<PNJ>().SaySentenceUnique();
			isInSentence = false;
		}
	}
}
