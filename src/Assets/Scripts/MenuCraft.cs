/*
 * Runs a keyboard-driven crafting menu in Unity: every frame it reads the arrow keys, Tab and
 * Space, and moves focus between three zones: the list of craft items, three drop slots and a
 * confirm panel. The list is rebuilt from the inventory held on gc and shows each craft item once
 * with its count, scrolling past twelve rows. Space moves the highlighted item out of the
 * inventory into the first free slot. When all three slots are full, CheckCrafting looks for a
 * matching recipe, and confirming it unlocks a hero skill. Slot items go back to the inventory
 * when removed with Space or when CloseChild closes the menu, and StartCursor resets the state for
 * a fresh opening.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuCraft : MonoBehaviour
{
    /// <summary>
    /// Which zone the keys act on: the item list, the three drop slots, or the confirm panel.
    /// </summary>
    public enum ArrowSelectionCraft {Items, ItemsDropped, Validate};

    /// <summary>
    /// Object carrying the GameInventory and HeroesSkills components that this menu reads and
    /// writes.
    /// </summary>
    public GameObject gc;

    public GameObject panelMenu;

    /// <summary>
    /// On-screen cursor row, from 1 to maxArrow; set to 0 while focus is off the list.
    /// </summary>
    private int arrow = 1;
    /// <summary>
    /// Position in the full item list, from 1 to virtualArrowMax; it normally equals arrow plus
    /// linesJumped, and CheckDescription uses it to pick objSelected.
    /// </summary>
    private int virtualArrow = 1;
    public GameObject[] arrows;

    public GameObject itemsListText;

    /// <summary>
    /// Visible row count: the number of distinct craft items, capped at 12 in UpdateItemList.
    /// </summary>
    private int maxArrow;
    /// <summary>
    /// Uncapped count of distinct craft items, used as the limit for virtualArrow.
    /// </summary>
    private int virtualArrowMax;

    private GameObject objSelected;

    /// <summary>
    /// True when the inventory holds no craft item, which keeps every list cursor hidden.
    /// </summary>
    private bool noItem = true;

    public GameObject textDropped1, textDropped2, textDropped3;

    private bool object1Dropped = false, object2Dropped = false, object3Dropped = false;
    private GameObject obj1DroppedGO, obj2DroppedGO, obj3DroppedGO;

    /// <summary>
    /// Number of drop slots the Right key can reach.
    /// </summary>
    public int maxArrowDropped = 3;
    private int arrowDropped = 1;
    public GameObject[] arrowsItemsDropped;

    public GameObject panelValidate;

    /// <summary>
    /// True while the upper confirm cursor is shown; Space then unlocks the skill, otherwise Space
    /// backs out to the slots.
    /// </summary>
    private bool arrowValidate = true;
    public GameObject validateArrowUp, validateArrowDown;

    public GameObject resultTitle, resultDescription, resultImage, resultInfo;

    /// <summary>
    /// Recipe found by CheckCrafting, kept for the unlock on confirm.
    /// </summary>
    private GameObject objValidate;

    /// <summary>
    /// Full list text with one line per distinct item, joined by newlines; UpdateListText shows it
    /// from line linesJumped onward.
    /// </summary>
    private string listItemsString;

    /// <summary>
    /// Number of leading lines scrolled out of view.
    /// </summary>
    private int linesJumped = 0;

    /// <summary>
    /// One representative GameObject per distinct craft id, in the order the ids first appear in
    /// the inventory.
    /// </summary>
    private List<GameObject> listItems = new List<GameObject>();

    private ArrowSelectionCraft arrowSelection;

    /// <summary>
    /// Unity calls Update once per frame; all key handling is in CheckUpdate.
    /// </summary>
    void Update()
    {
        CheckUpdate();
    }

    /*
     * Check quand on appuie sur une touche :
     * - UP
     * - DOWN
     * - GAUCHE / DROITE
     * - ESPACE
     * - TAB
     */
    void CheckUpdate()
    {
        //Dehors
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // Moving up past the top row scrolls the text back one line instead, as long as
            // something is scrolled out.
            if(arrowSelection == ArrowSelectionCraft.Items)
            {
                arrow--;
                virtualArrow--;
                if (virtualArrow < 1)
                {
                    virtualArrow = 1;
                }
                if (arrow < 1)
                {
                    arrow = 1;
                    if (linesJumped > 0)
                    {
                        linesJumped--;
                        UpdateListText();
                    }
                }
            } else if(arrowSelection == ArrowSelectionCraft.Validate && arrowValidate == false)
            {
                arrowValidate = true;
                validateArrowDown.SetActive(false);
                validateArrowUp.SetActive(true);
            }
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            if(arrowSelection == ArrowSelectionCraft.Items)
            {
                // check becomes false when the cursor was already on the last item, so the list
                // does not scroll past its end.
                bool check = true;
                arrow++;
                virtualArrow++;
                if (virtualArrow > virtualArrowMax)
                {
                    check = false;
                    virtualArrow = virtualArrowMax;
                }
                // Example: with 15 items and arrow and virtualArrow at 12, Down makes both 13;
                // arrow is clamped back to 12 and the list scrolls one line, so row 12 now shows
                // item 13.
                if (arrow > maxArrow)
                {
                    arrow = maxArrow;
                    if (check)
                    {
                        linesJumped++;
                        // UpdateItemList also redraws the text through UpdateListText with the new
                        // linesJumped.
                        UpdateItemList();
                    }
                }
            } else if(arrowSelection == ArrowSelectionCraft.Validate && arrowValidate == true)
            {
                arrowValidate = false;
                validateArrowDown.SetActive(true);
                validateArrowUp.SetActive(false);
            }
        }



        //Dedans
        if (Input.GetKeyDown(KeyCode.RightArrow) && arrowSelection == ArrowSelectionCraft.ItemsDropped)
        {
            arrowDropped++;
            if (arrowDropped > maxArrowDropped)
            {
                arrowDropped = maxArrowDropped;
            }
            CheckArrowsItemsDropped();
        }
        // Tab sits in the else branch, so pressing Left and Tab in the same frame ignores Tab; in
        // the confirm zone, Tab only clears objSelected.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (arrowSelection == ArrowSelectionCraft.ItemsDropped)
            {
                arrowDropped--;
                if (arrowDropped < 1)
                {
                    arrowDropped = 1;
                }
                CheckArrowsItemsDropped();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Tab))
        {
            objSelected = null;
            if(arrowSelection == ArrowSelectionCraft.Items)
            {
                arrowSelection = ArrowSelectionCraft.ItemsDropped;
                SetInactiveArrowsItems();
                arrowDropped = 1;
                CheckArrowsItemsDropped();
            } else if(arrowSelection == ArrowSelectionCraft.ItemsDropped)
            {
                arrowSelection = ArrowSelectionCraft.Items;
                SetInactiveArrowsItemsDropped();
                // Returning to the list restarts at the top with no scroll.
                arrow = 1;
                virtualArrow = 1;
                CheckArrowsItems();
                linesJumped = 0;
                UpdateListText();
            }
        }

        // These run every frame, so the list cursor and objSelected follow arrow and virtualArrow
        // whatever key was pressed.
        CheckArrowsItems();
		CheckDescription();

        //DedansValidation
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if(arrowSelection == ArrowSelectionCraft.Items && objSelected != null)
            {
                // Fills the first empty slot in the order 1, 2, 3; the item leaves the inventory
                // and the cursor returns to the top because the list may have shrunk.
                if (object1Dropped == false)
                {
                    object1Dropped = true;
                    obj1DroppedGO = objSelected;
                    textDropped1.GetComponent<Text>().text = objSelected.GetComponent<ObjectInventory>().OBJname;
                    DeleteItemFromList();
                    arrow = 1;
                    virtualArrow = 1;
                    linesJumped = 0;
                    CheckDescription();
                    UpdateListText();
                    objSelected = null;
                }
                else if (object2Dropped == false)
                {
                    object2Dropped = true;
                    obj2DroppedGO = objSelected;
                    textDropped2.GetComponent<Text>().text = objSelected.GetComponent<ObjectInventory>().OBJname;
                    DeleteItemFromList();
                    arrow = 1;
                    virtualArrow = 1;
                    linesJumped = 0;
                    CheckDescription();
                    UpdateListText();
                    objSelected = null;
                }
                else if (object3Dropped == false)
                {
                    object3Dropped = true;
                    obj3DroppedGO = objSelected;
                    textDropped3.GetComponent<Text>().text = objSelected.GetComponent<ObjectInventory>().OBJname;
                    DeleteItemFromList();
                    arrow = 1;
                    virtualArrow = 1;
                    linesJumped = 0;
                    CheckDescription();
                    UpdateListText();
                    objSelected = null;
                }

                // With all three slots full, a matching recipe opens the confirm panel; with no
                // match, focus moves to the slots so an item can be taken back.
                if(object1Dropped && object2Dropped && object3Dropped)
                {
                    objValidate = CheckCrafting();
                    if(objValidate != null)
                    {
                        resultTitle.GetComponent<Text>().text = objValidate.GetComponent<SkillCraft>().SkillName;
                        resultDescription.GetComponent<Text>().text = objValidate.GetComponent<SkillCraft>().description;
                        resultImage.GetComponent<Image>().sprite = objValidate.GetComponent<SkillCraft>().sprite;
                        resultInfo.GetComponent<Text>().text = "Résultat trouvé !";
                        panelValidate.SetActive(true);
                        arrowSelection = ArrowSelectionCraft.Validate;
                        SetInactiveArrowsItems();
                        SetInactiveArrowsItemsDropped();
                    } else
                    {
                        arrowSelection = ArrowSelectionCraft.ItemsDropped;
                        SetInactiveArrowsItems();
                        arrowDropped = 1;
                        CheckArrowsItemsDropped();
                    }
                }
            } else if(arrowSelection == ArrowSelectionCraft.Validate)
            {
                if(arrowValidate == true)
                {
                    // whichHero picks the unlock array and id indexes into it; any value other
                    // than 0, 1 or 2 unlocks nothing, but the slots are still emptied below.
                    if (objValidate.GetComponent<SkillCraft>().whichHero == 0)
                    {
                        gc.GetComponent<HeroesSkills>().WarriorSkillsUnlocked[objValidate.GetComponent<SkillCraft>().id] = true;
                    }
                    if (objValidate.GetComponent<SkillCraft>().whichHero == 1)
                    {
                        gc.GetComponent<HeroesSkills>().ElfSkillsUnlocked[objValidate.GetComponent<SkillCraft>().id] = true;
                    }
                    if (objValidate.GetComponent<SkillCraft>().whichHero == 2)
                    {
                        gc.GetComponent<HeroesSkills>().SwordsmanSkillsUnlocked[objValidate.GetComponent<SkillCraft>().id] = true;
                    }
                    arrow = 1;
                    virtualArrow = 1;
                    CheckArrowsItems();
                    UpdateListText();
                    linesJumped = 0;
                    arrowSelection = ArrowSelectionCraft.Items;
                    panelValidate.SetActive(false);

                    resultInfo.GetComponent<Text>().text = "Aucun résultat";
                    textDropped1.GetComponent<Text>().text = "Aucun objet inséré";
                    textDropped2.GetComponent<Text>().text = "Aucun objet inséré";
                    textDropped3.GetComponent<Text>().text = "Aucun objet inséré";
                    // The slotted items are not returned to the inventory here, so confirming
                    // consumes them.
                    obj1DroppedGO = null;
                    obj2DroppedGO = null;
                    obj3DroppedGO = null;
                    object1Dropped = false;
                    object2Dropped = false;
                    object3Dropped = false;
                } else
                {
                    // The lower option keeps all three items in their slots and only hides the
                    // panel.
                    arrowSelection = ArrowSelectionCraft.ItemsDropped;
                    arrowDropped = 1;
                    arrowValidate = true;
                    validateArrowDown.SetActive(false);
                    validateArrowUp.SetActive(true);
                    panelValidate.SetActive(false);
                    CheckArrowsItemsDropped();
                }

            } else if (arrowSelection == ArrowSelectionCraft.ItemsDropped)
            {
                if (arrowDropped == 1 && object1Dropped == true)
                {
                    object1Dropped = false;
                    textDropped1.GetComponent<Text>().text = "Aucun objet inséré";
                    resultInfo.GetComponent<Text>().text = "Aucun résultat";
                    // The item goes back as the GameInventory OBJtab entry at its OBJid, not as
                    // the slot's own GameObject; the list is then rebuilt so its count rises.
                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<GameInventory>().OBJtab[obj1DroppedGO.GetComponent<ObjectInventory>().OBJid]);
                    obj1DroppedGO = null;
                    panelValidate.SetActive(false);
                    UpdateItemList();
                    UpdateListText();
                }
                else if (arrowDropped == 2 && object2Dropped == true)
                {
                    object2Dropped = false;
                    textDropped2.GetComponent<Text>().text = "Aucun objet inséré";
                    resultInfo.GetComponent<Text>().text = "Aucun résultat";
                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<GameInventory>().OBJtab[obj2DroppedGO.GetComponent<ObjectInventory>().OBJid]);
                    obj2DroppedGO = null;
                    panelValidate.SetActive(false);
                    UpdateItemList();
                    UpdateListText();
                }
                else if (arrowDropped == 3 && object3Dropped == true)
                {
                    object3Dropped = false;
                    textDropped3.GetComponent<Text>().text = "Aucun objet inséré";
                    resultInfo.GetComponent<Text>().text = "Aucun résultat";
                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<GameInventory>().OBJtab[obj3DroppedGO.GetComponent<ObjectInventory>().OBJid]);
                    obj3DroppedGO = null;
                    panelValidate.SetActive(false);
                    UpdateItemList();
                    UpdateListText();
                }
            }
        }
    }

    /// <summary>
    /// Shows only the list cursor whose ArrowID matches arrow, and none when the list is empty.
    /// </summary>
    private void CheckArrowsItems()
    {
        foreach(GameObject temp in arrows)
        {
            if (temp.GetComponent<ArrowID>().ID == arrow && noItem == false)
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the list cursors; setting arrow to 0 keeps the per-frame CheckArrowsItems from
    /// lighting a row numbered from 1 while focus is elsewhere.
    /// </summary>
    private void SetInactiveArrowsItems()
    {
        arrow = 0;
        foreach (GameObject temp in arrows)
        {
            temp.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the slot cursor whose ArrowID matches arrowDropped.
    /// </summary>
    private void CheckArrowsItemsDropped()
    {
        foreach (GameObject temp in arrowsItemsDropped)
        {
            if (temp.GetComponent<ArrowID>().ID == arrowDropped)
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Setting arrowDropped to 0 leaves no slot cursor numbered from 1 selected.
    /// </summary>
    private void SetInactiveArrowsItemsDropped()
    {
        arrowDropped = 0;
        foreach (GameObject temp in arrowsItemsDropped)
        {
            temp.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the virtualArrow-th entry of listItems, counting from 1; if virtualArrow is past the
    /// end, objSelected keeps its old value.
    /// </summary>
    private void CheckDescription()
    {
        int i = 0;
        foreach (GameObject temp in listItems)
        {
            i++;
            if (virtualArrow == i)
            {
                objSelected = temp.gameObject;
            }
        }
    }

    /// <summary>
    /// Rebuilds listItems and the list text from the inventory, keeping only Craft items, once per
    /// OBJid, with their counts. Example: an inventory of A, B, A gives the text A x2, a newline,
    /// then B, two entries, and maxArrow 2.
    /// </summary>
    public void UpdateItemList()
    {
        int i = 0;
        string maj = string.Empty;
        List<GameObject> largeList = gc.GetComponent<GameInventory>().inventoryList;
        List<int> check = new List<int>();
        listItems.Clear();
        foreach (GameObject temp in largeList)
        {
            // check records ids already listed, so later copies are only counted through
            // FindOccurences.
            if (AlreadyChecked(temp.GetComponent<ObjectInventory>().OBJid, check) == false && temp.GetComponent<ObjectInventory>().OBJType == ObjectInventory.Type.Craft)
            {
                check.Add(temp.GetComponent<ObjectInventory>().OBJid);
                listItems.Add(temp);
                int occur = FindOccurences(temp.GetComponent<ObjectInventory>().OBJid, largeList);
                // The newline goes before every entry but the first, so the text has no trailing
                // newline and its lines match listItems one to one.
                if(i > 0)
                {
                    maj += "\n";
                }
                maj += temp.GetComponent<ObjectInventory>().OBJname;
                if (occur > 1)
                {
                    maj += " x" + occur;
                }
                i++;
            }
        }
        if(i == 0)
        {
            noItem = true;
        } else
        {
            noItem = false;
        }

        listItemsString = maj;
        UpdateListText();

        maxArrow = i;
        virtualArrowMax = i;
        // The visible list holds at most 12 rows; beyond that, moving down scrolls.
        if (maxArrow > 12)
        {
            maxArrow = 12;
        }
    }

    /// <summary>
    /// Skips linesJumped lines by walking to each newline, then copies the rest. The inner scan has
    /// no length check, so linesJumped must stay below the number of lines in listItemsString.
    /// </summary>
    private void UpdateListText()
    {
        int temp = linesJumped;
        string str = string.Empty;
        int i = 0;
        while (temp > 0)
        {
            while (listItemsString[i] != '\n')
            {
                i++;
            }
            i++;
            temp--;
        }
        while (i < listItemsString.Length)
        {
            str += listItemsString[i];
            i++;
        }
        itemsListText.GetComponent<Text>().text = str;
    }

    /// <summary>
    /// Counts the entries of newList with the given OBJid; on listItems the result is only 0 or 1.
    /// </summary>
    private int FindOccurences(int idOccur, List<GameObject> newList)
    {
        int i = 0;
        foreach (GameObject temp in newList)
        {
            if (temp.GetComponent<ObjectInventory>().OBJid == idOccur)
            {
                i++;
            }
        }
        return i;
    }

    /// <summary>
    /// Removes one inventory entry with the selected item's id; the loop keeps the last match, so
    /// the last copy in the inventory is removed.
    /// </summary>
    private void DeleteItemFromList()
    {
        int i = 0;
        int index = 0;
        int idstock = objSelected.GetComponent<ObjectInventory>().OBJid;
        foreach(GameObject temp in gc.GetComponent<GameInventory>().inventoryList)
        {
            if (temp.GetComponent<ObjectInventory>().OBJid == objSelected.GetComponent<ObjectInventory>().OBJid)
            {
                index = i;
            }
            i++;
        }
        gc.GetComponent<GameInventory>().inventoryList.RemoveAt(index);

        UpdateItemList();
        // Once the last copy is gone the list has one row fewer, so arrow is clamped to the new
        // count before the cursor is redrawn.
        if(FindOccurences(idstock, listItems) == 0)
        {
            if (arrow > virtualArrowMax)
            {
                arrow = virtualArrowMax;
            }
            CheckArrowsItems();
        }
    }

    /// <summary>
    /// Linear membership test of idOccur in listID.
    /// </summary>
    private bool AlreadyChecked(int idOccur, List<int> listID)
    {
        foreach (int temp in listID)
        {
            if (idOccur == temp)
            {
                return true;
            }
        }
        return false;
    }

    /*
     * A chaque appel, relance la séléction au début, et remet à jour la liste
     */
    public void StartCursor()
    {
        arrow = 1;
        virtualArrow = 1;
        arrowDropped = 0;
        arrowSelection = ArrowSelectionCraft.Items;
        arrowValidate = true;
        panelValidate.SetActive(false);
        textDropped1.GetComponent<Text>().text = "Aucun objet inséré";
        textDropped2.GetComponent<Text>().text = "Aucun objet inséré";
        textDropped3.GetComponent<Text>().text = "Aucun objet inséré";
        resultInfo.GetComponent<Text>().text = "Aucun résultat";
        // Slot contents are dropped here without going back to the inventory; CloseChild is where
        // they are returned.
        obj1DroppedGO = null;
        obj2DroppedGO = null;
        obj3DroppedGO = null;
        object1Dropped = false;
        object2Dropped = false;
        object3Dropped = false;
        // This runs before UpdateItemList, so it uses the previous noItem; the per-frame call in
        // CheckUpdate redraws the cursor afterwards.
        CheckArrowsItems();
        SetInactiveArrowsItemsDropped();
        linesJumped = 0;
        UpdateItemList();
        UpdateListText();
    }

    /*
     * Retourne True si on ferme le fils
     */
    public bool CloseChild()
    {
        // In the list or slot zones the menu closes: each filled slot's item is added back to the
        // inventory and true is returned, while the slot flags stay set.
        if(arrowSelection == ArrowSelectionCraft.Items || arrowSelection == ArrowSelectionCraft.ItemsDropped)
        {
            if(object1Dropped == true)
            {
                gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<GameInventory>().OBJtab[obj1DroppedGO.GetComponent<ObjectInventory>().OBJid]);
            }
            if(object2Dropped == true)
            {
                gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<GameInventory>().OBJtab[obj2DroppedGO.GetComponent<ObjectInventory>().OBJid]);
            }
            if(object3Dropped == true)
            {
                gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<GameInventory>().OBJtab[obj3DroppedGO.GetComponent<ObjectInventory>().OBJid]);
            }
            return true;
        } else if(arrowSelection == ArrowSelectionCraft.Validate)
        {
            arrowSelection = ArrowSelectionCraft.ItemsDropped;
            arrowDropped = 1;
            arrowValidate = true;
            validateArrowDown.SetActive(false);
            validateArrowUp.SetActive(true);
            panelValidate.SetActive(false);
            CheckArrowsItemsDropped();
            return false;
        }
        return false;
    }

    /// <summary>
    /// Treats slot 1 as the base: each recipe in its craftingList is tested against the ids in
    /// slots 2 and 3, in either order, and the first match is returned, or null if none matches.
    /// The result can therefore depend on which item sits in slot 1.
    /// </summary>
    private GameObject CheckCrafting()
    {
        int[] idList = new int[2];
        idList[0] = obj2DroppedGO.GetComponent<ObjectInventory>().OBJid;
        idList[1] = obj3DroppedGO.GetComponent<ObjectInventory>().OBJid;
        foreach (SkillCraft temp in obj1DroppedGO.GetComponent<ObjectInventory>().craftingList)
        {
            int[] secList = new int[2];
            int x = 0, y = 0;
            // Collects the first two recipe ids that differ from slot 1's id. Example: slot 1 id 4
            // and craftingID 7, 4, 9 give secList 7, 9, which matches slots holding 9 and 7.
            // craftingID needs at least two such ids within its bounds.
            while(x < 2)
            {
                if(obj1DroppedGO.GetComponent<ObjectInventory>().OBJid != temp.craftingID[y])
                {
                    secList[x] = temp.craftingID[y];
                    x++;
                }
                y++;
            }
            if ((idList[0] == secList[0] && idList[1] == secList[1]) || (idList[1] == secList[0] && idList[0] == secList[1]))
            {
                return temp.gameObject;
            }
        }
        return null;
    }
}
