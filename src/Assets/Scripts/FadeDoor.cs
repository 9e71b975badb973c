/*
 * Plays a short flash on this object's CanvasRenderer once StartTimer is called: alpha rises from
 * 0 to 1 over 0.1 s of scaled time and falls back to 0 by 0.2 s. It then restores normal time,
 * closes the in-game menu and its child panels, and deactivates itself.
 */
using UnityEngine;

public class FadeDoor : MonoBehaviour {

	float timer;

	public void StartTimer()
	{
		timer = 0.0f;
		// At quarter speed, Time.deltaTime is scaled down too, so the 0.2 s fade lasts about 0.8 s
		// of real time.
		Time.timeScale = 0.25f;
	}
	
	void Update () 
	{
		timer += Time.deltaTime;

		if (timer < 0.1f)
		{
			gameObject.GetComponent<CanvasRenderer>().SetAlpha(0.0f + timer * 10.0f);
		}
		if(timer >= 0.1f && timer < 0.2f)
		{
			gameObject.GetComponent<CanvasRenderer>().SetAlpha(1.0f - (timer - 0.1f) * 10.0f);
		}
		// Three CloseChild calls are made before the menu panel is hidden and marked closed.
		if(timer>=0.2f)
		{
			Time.timeScale = 1.0f;
			GameObject.Find ("Game Control").GetComponent<GameControl>().panelMenu.GetComponent<MenuInGame>().CloseChild();
			GameObject.Find ("Game Control").GetComponent<GameControl>().panelMenu.GetComponent<MenuInGame>().CloseChild();
			GameObject.Find ("Game Control").GetComponent<GameControl>().panelMenu.GetComponent<MenuInGame>().CloseChild();
			GameObject.Find ("Game Control").GetComponent<GameControl>().panelMenu.SetActive(false);
			GameObject.Find ("Game Control").GetComponent<GameControl>().panelMenu.GetComponent<MenuInGame>().isOpen= false;			
			gameObject.SetActive(false);
		}
	}
}
