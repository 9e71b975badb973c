/*
 * Drives the title menu. Up and Down move a cursor clamped between 1 (new game) and 2 (quit), the
 * matching arrow object is shown every frame, and Space acts on the current choice.
 */
using UnityEngine;

public class MenuChoice : MonoBehaviour 
{
	public GameObject gamecontrol;
	public GameObject panel;
	public GameObject arrowNewGame;
	public GameObject arrowQuitGame;
	private int arrow = 1;

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{			
			arrow --;
			if(arrow < 1)
			{
				arrow = 1;
			}
		}
		else if(Input.GetKeyDown(KeyCode.DownArrow))
		{	
			arrow++;
			if(arrow>2)
			{
				arrow = 2;
			}
		}
		
		CheckArrows(); 

		if(Input.GetKeyDown(KeyCode.Space))
		{
			if(arrow==1)
			{
				StartGame();	
			}
			else if (arrow ==2)
			{
				QuitGame();
			}
		}
	}

	void CheckArrows()
	{
		if(arrow == 1)
		{	
			arrowNewGame.SetActive(true);
			arrowQuitGame.SetActive(false);
		}
		else if( arrow == 2)
		{	
			arrowNewGame.SetActive(false);
			arrowQuitGame.SetActive(true);
		}
	}

	void StartGame()
	{
		// Hides the menu panel. NewGame then replaces the saved values and spawns the hero.
		panel.SetActive(false);
		gamecontrol.GetComponent<GameControl>().NewGame();
	}

	void QuitGame()
	{
		Application.Quit();
	}
}
