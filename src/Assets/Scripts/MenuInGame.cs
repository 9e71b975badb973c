/*
 * Runs the top-level in-game menu: an up/down cursor over six entries, where Space opens the
 * chosen panel or quits. StartMenu marks the menu open and stops the player from moving or
 * interacting. While isChildOpen is true, Update ignores all keys so the open panel gets the
 * input. CloseChild, called from elsewhere, hides the panel that arrow still points to. The
 * inventory and craft panels can refuse to close through their own CloseChild.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuInGame : MonoBehaviour {


    public GameObject gameController;

    public GameObject panelInventory;
    public GameObject panelHeroes;
    public GameObject panelSkills;
    public GameObject panelCraft;
    public GameObject panelHelp;

    public GameObject[] arrows;

    /// <summary>
    /// Set true by StartMenu; nothing in this class sets it back to false.
    /// </summary>
    public bool isOpen = false;
    public bool isChildOpen = false;

  
    /// <summary>
    /// Cursor over entries 1..6; it stays unchanged while a panel is open, which lets CloseChild
    /// tell which panel to hide.
    /// </summary>
    private int arrow = 1;
	// Update is called once per frame
	void Update () {

        if (isChildOpen == false)
        {
            CheckUpdate();
        }
       
	}

    private void CheckUpdate()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            arrow--;
            if (arrow < 1)
            {
                arrow = 1;
            }
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            arrow++;
            if (arrow > 6)
            {
                arrow = 6;
            }
        }

        CheckArrows();
        // Space is checked after the arrow keys, so pressing an arrow and Space in the same frame
        // selects the new position.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (arrow == 1)
            {
                panelInventory.SetActive(true);
                panelInventory.GetComponent<MenuInventory>().StartCursor(); 
                isChildOpen = true;
            }
            else if (arrow == 2)
            {
                panelHeroes.SetActive(true);
                panelHeroes.GetComponent<MenuHeroes>().StartCursor();
                isChildOpen = true;
            }
            else if (arrow == 3)
            {
                panelSkills.SetActive(true);
                panelSkills.GetComponent<MenuSkills>().StartCursor();
                isChildOpen = true;
            }
            else if (arrow == 4)
            {
                panelCraft.SetActive(true);
                panelCraft.GetComponent<MenuCraft>().StartCursor();
                isChildOpen = true;
            }
            else if (arrow == 5)
            {
                // The help panel is only shown; it has no StartCursor call.
                panelHelp.SetActive(true);  
                isChildOpen = true;
            }
            else if (arrow == 6)
            {
                // Application.Quit has no effect when running inside the Unity editor.
                QuitGame();
            }

        }
    }


    private void CheckArrows()
    {
        foreach (GameObject arr in arrows)
        {
            if (arr.GetComponent<ArrowID>().ID == arrow)
            {
                arr.SetActive(true);
            }
            else
            {
                arr.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does not refresh the arrow highlight; CheckArrows updates it on the next Update.
    /// </summary>
    public void StartMenu()
    {
        arrow = 1;
        isOpen = true;       
        gameController.GetComponent<GameControl>().playerObj.GetComponent<Movements>().canMove = false;
        gameController.GetComponent<GameControl>().playerObj.GetComponent<IsObstacle>().canInteract = false;
        
    }

    /// <summary>
    /// Uses the arrow value left from opening the panel; when arrow is 6 nothing happens.
    /// </summary>
    public void CloseChild()
    {
        if (arrow == 1)
        {
            // If the inventory's CloseChild returns false, its panel stays active and isChildOpen
            // stays true, so this menu keeps ignoring input.
            if (panelInventory.GetComponent<MenuInventory>().CloseChild())
            {
                panelInventory.SetActive(false);
                isChildOpen = false;
            }
        }
        else if (arrow == 2)
        {
            panelHeroes.SetActive(false);
            isChildOpen = false;
        }
        else if (arrow == 3)
        {
            panelSkills.SetActive(false);
            isChildOpen = false;
        }
        else if (arrow == 4)
        {
            if (panelCraft.GetComponent<MenuCraft>().CloseChild())
            {
                panelCraft.SetActive(false);
                isChildOpen = false;
            }
        }
        else if (arrow == 5)
        {
            panelHelp.SetActive(false);
            isChildOpen = false;
        }
    }

    private void QuitGame()
    {
        Application.Quit();
    }
}
