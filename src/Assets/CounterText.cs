/*
 * Counts Space presses and shows the total in this object's Text. The count is loaded from
 * PlayerPrefs on Awake, starting at 0 if unset, and saved on quit.
 */
using UnityEngine;

public class CounterText : MonoBehaviour 
{
	private int counterspace;
	private void Awake()
	{
		LoadData();
	}
	
	private void LoadData()
	{
		counterspace = PlayerPrefs.GetInt("Counterspace", 0);
		PrintText();
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			counterspace ++;
			PrintText();
		}
	}
	
	private void PrintText()
	{
		GetComponent<UnityEngine.UI.Text>().text = counterspace.ToString();
	}
	
	private void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("Counterspace", counterspace);
	}
}
