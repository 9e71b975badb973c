/*
 * Drives a keyboard inventory menu. Each frame CheckUpdate reads the arrow, Tab and Space keys and
 * moves through three levels held in arrowSelection: the item list, a two-option action panel,
 * then a hero picker. UpdateItemList builds the list from the GameInventory list on gc, grouping
 * copies by OBJid into one line with a count and filtering by the current category. Scrolling
 * keeps the cursor within 12 rows while arrow tracks the visible row and virtualArrow the position
 * in the whole list. CheckDescription runs every frame and sets objSelected to the item under
 * virtualArrow, which the use and equip paths then read. Food raises a hero's PV up to max plus
 * bonus; armor and weapons go into a per-hero slot on HeroesStats, moving bonus stats and
 * returning any replaced piece to the inventory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All menu state lives in private fields that persist between frames, so the key handlers, the
/// list builder and the equip methods share arrow, virtualArrow, linesJumped and objSelected and
/// must leave them consistent with each other.
/// </summary>
public class MenuInventory : MonoBehaviour
{
    /// <summary>
    /// The three menu levels, in the order Space moves through them. Items is the first member, so
    /// it is also the value arrowSelection holds before anything assigns it.
    /// </summary>
    public enum ArrowSelection
    {
        Items,
        Selected,
        Heroes,
    }

    /// <summary>
    /// Object carrying the GameControl, GameInventory and HeroesStats components; every read of the
    /// ally count, the inventory and the hero stats goes through GetComponent on it, so it must
    /// have all three.
    /// </summary>
    public GameObject gc;

    public GameObject panelMenu;
    /// <summary>
    /// Item cursor objects; each has an ArrowID whose ID is the 1-based visible row it marks, and
    /// CheckArrowsItems turns on only the one whose ID equals arrow.
    /// </summary>
    public GameObject[] arrows;
    public GameObject itemsListText;
    public GameObject descriptionText;
    public GameObject categoryText;
    /// <summary>
    /// Three error popups; each error path shows one, hides the other two and starts that one's
    /// PopUp timer, so a single error is visible after a key press.
    /// </summary>
    public GameObject errorObjectText;
    public GameObject errorUselessText;
    public GameObject errorStuffText;
    /// <summary>
    /// PV labels for heroes 1 to 3 with name labels for heroes 2 and 3; StartCursor hides the later
    /// ones when fewer allies are present.
    /// </summary>
    public GameObject heroesPV1;
    public GameObject nameHero2;
    public GameObject heroesPV2;
    public GameObject nameHero3;
    public GameObject heroesPV3;
    /// <summary>
    /// Hero cursor objects, matched to arrowHeroes through ArrowID.ID the same way the item cursors
    /// are matched to arrow.
    /// </summary>
    public GameObject[] arrowsHeroes;
    /// <summary>
    /// Action panel opened by Space on an interactable item; selectedArrowUp marks its upper
    /// option, which leads on to the hero picker, and selectedArrowDown its lower option, which
    /// closes the panel.
    /// </summary>
    public GameObject panelSelectItems;
    public GameObject selectedArrowUp;
    public GameObject selectedArrowDown;

    /// <summary>
    /// Number of cursor rows in use: the count of distinct items in the category, capped at 12 by
    /// UpdateItemList; 0 when the category is empty.
    /// </summary>
    private int maxArrow = 0;
    /// <summary>
    /// 1-based visible row of the item cursor, kept between 1 and maxArrow by the Up and Down
    /// handlers.
    /// </summary>
    private int arrow = 1;
    /// <summary>
    /// 1-based position of the cursor in the whole listItems; it runs ahead of arrow by the number
    /// of scrolled lines, e.g. row 12 with 3 lines jumped is item 15.
    /// </summary>
    private int virtualArrow = 1;
    /// <summary>
    /// Total distinct items in the category, not capped; bounds virtualArrow and stops scrolling
    /// past the last item.
    /// </summary>
    private int virtualArrowMax = 0;
    /// <summary>
    /// True when the category has no items, which keeps every item cursor hidden.
    /// </summary>
    private bool noItem = true;

    //Variables
    public int maxArrowHeroes = 3;
    /// <summary>
    /// 1-based hero under the hero cursor; UseFood, AttributeStuff and CheckStuffCompatibility all
    /// map 1 to the warrior fields, 2 to the elf fields and 3 to the swordsman fields.
    /// </summary>
    private int arrowHeroes = 1;
    /// <summary>
    /// Item under the cursor, written by CheckDescription each frame and cleared by UpdateItemList;
    /// the Space paths and the ApplyStats methods read it, so it has to be set before them.
    /// </summary>
    private GameObject objSelected = null;
    /// <summary>
    /// One representative GameObject per distinct OBJid in the chosen category, in order of first
    /// appearance in the inventory; entry n matches line n of listItemsString.
    /// </summary>
    private List<GameObject> listItems = new List<GameObject>();
    /// <summary>
    /// Full list text, one line per entry of listItems joined with newline characters;
    /// UpdateListText shows it from line linesJumped onward.
    /// </summary>
    private string listItemsString;
    /// <summary>
    /// Number of lines scrolled off the top of the list; UpdateListText requires it not to exceed
    /// the number of newlines in listItemsString.
    /// </summary>
    private int linesJumped;
    /// <summary>
    /// Category shown in the list; Tab cycles it and UpdateItemList keeps only inventory entries of
    /// this type.
    /// </summary>
    private ObjectInventory.Type categoryChosen;
    /// <summary>
    /// Current menu level; every key handler in CheckUpdate branches on it first.
    /// </summary>
    private ArrowSelection arrowSelection;
    /// <summary>
    /// In the Selected level, true while the upper option is highlighted and false for the lower
    /// one.
    /// </summary>
    private bool arrowSelected = true;


    


    #region Update and Start

    void Start()
    {
        // The list starts on the Object category; categoryText is not written here, so the label
        // keeps whatever the scene gives it until Tab is pressed.
        categoryChosen = ObjectInventory.Type.Object;
    }

    void Update()
    {
        //Dans le menu principal, naviguer dans les catégories aves les flèches
        CheckUpdate();
        
    }

    /// <summary>
    /// Handles one frame of input. Up, Down and Tab exclude each other, Space is checked on its own
    /// afterward, and between them CheckArrowsItems and CheckDescription run every frame, so the
    /// cursor and objSelected follow arrow and virtualArrow even when no key is pressed.
    /// </summary>
    private void CheckUpdate()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // Up lowers both counters; only when the visible row would go above row 1 does the
            // list scroll, by one line, and only if some lines are already jumped.
            if (arrowSelection == ArrowSelection.Items)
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

                    // Example: 15 items scrolled by 3 with arrow 1 and virtualArrow 4; Up gives
                    // arrow 0 clamped to 1, virtualArrow 3 and linesJumped 2, so item 3 shows in
                    // row 1. Only the text is redrawn, since the list content is unchanged.
                    if (linesJumped > 0)
                    {
                        linesJumped--;

                        UpdateListText();
                    }
                }
            }

            else if (arrowSelection == ArrowSelection.Selected)
            {
                // Up selects the upper option by swapping which marker is shown; pressing it again
                // while already there changes nothing.
                if (!arrowSelected)
                {
                    arrowSelected = true;
                    selectedArrowDown.SetActive(false);
                    selectedArrowUp.SetActive(true);
                }
            }

            else if (arrowSelection == ArrowSelection.Heroes)
            {
                // The hero cursor does not wrap; it stops at hero 1.
                arrowHeroes--;
                if (arrowHeroes < 1)
                {
                    arrowHeroes = 1;
                }

                CheckArrowsHeroes();
            }

        }

        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            if (arrowSelection == ArrowSelection.Items)
            {
                // canScroll turns false once virtualArrow reaches the last item, so Down on the
                // last row neither scrolls nor moves the cursor.
                bool canScroll = true;
                arrow++;
                virtualArrow++;
                if (virtualArrow > virtualArrowMax)
                {
                    canScroll = false;
                    virtualArrow = virtualArrowMax;
                }
                // Example: 15 items with arrow 12 and virtualArrow 12; Down gives virtualArrow 13,
                // arrow 13 clamped to 12 and linesJumped 1, so row 12 now shows item 13. With an
                // empty category both maxima are 0 and both counters are clamped to 0.
                if (arrow > maxArrow)
                {
                    arrow = maxArrow;

                    if (canScroll)
                    {
                        linesJumped++;
                        // UpdateItemList rebuilds the list and redraws the text with the new
                        // offset; it also clears objSelected, which CheckDescription sets again
                        // later in this same frame.
                        UpdateItemList();
                    }
                }
            }

            else if (arrowSelection == ArrowSelection.Selected)
            {
                if (arrowSelected)
                {
                    arrowSelected = false;
                    selectedArrowDown.SetActive(true);
                    selectedArrowUp.SetActive(false);
                }
            }

            else if (arrowSelection == ArrowSelection.Heroes)
            {
                arrowHeroes++;

                // Down is capped by the ally count from GameControl when it is 1 or 2, so heroes
                // beyond that count are never reached by Down.
                if (gc.GetComponent<GameControl>().alliesNumber == 1 && arrowHeroes > 1)
                {
                    arrowHeroes = 1;
                }
                else if (gc.GetComponent<GameControl>().alliesNumber == 2 && arrowHeroes > 2)
                {
                    arrowHeroes = 2;
                }
                
                // maxArrowHeroes is public and defaults to 3, the number of heroes the use and
                // equip methods branch on; it caps the cursor for any ally count.
                if (arrowHeroes > maxArrowHeroes)
                {
                    arrowHeroes = maxArrowHeroes;
                }
                

                CheckArrowsHeroes();
            }

        }

        else if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (arrowSelection == ArrowSelection.Items)
            {
                // Tab cycles Object, Armor, Weapon and back to Object and sets the category label;
                // if categoryChosen holds none of these three, only the reset below happens.
                if (categoryChosen == ObjectInventory.Type.Object)
                {
                    categoryChosen = ObjectInventory.Type.Armor;
                    categoryText.GetComponent<Text>().text = "Armures";
                }
                else if (categoryChosen == ObjectInventory.Type.Armor)
                {
                    categoryChosen = ObjectInventory.Type.Weapon;
                    categoryText.GetComponent<Text>().text = "Armes";
                }
                else if (categoryChosen == ObjectInventory.Type.Weapon)
                {
                    categoryChosen = ObjectInventory.Type.Object;
                    categoryText.GetComponent<Text>().text = "Objets";
                }

                // A new category starts at the top: both counters go back to 1 and the scroll
                // offset to 0 before the list is rebuilt, so UpdateListText never skips more lines
                // than the new list has.
                arrow = 1;
                virtualArrow = 1;

                // This call still sees noItem from the previous category; the call after the key
                // checks corrects the cursors in the same frame.
                CheckArrowsItems();

                linesJumped = 0;
                UpdateItemList();
            }
        }

        // CheckDescription is what sets objSelected, so running it here lets the Space check below
        // act on the item under the cursor this frame.
        CheckArrowsItems();
        CheckDescription();

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (arrowSelection == ArrowSelection.Items)
            {
                // objSelected stays null while the category is empty, since CheckDescription finds
                // no item to assign, so Space does nothing then; an item whose canInteract is
                // false shows the object error instead of opening the panel.
                if (objSelected != null)
                {
                    if (objSelected.GetComponent<ObjectInventory>().canInteract)
                    {
                        // Opening the panel changes level; from now on Up, Down and Space act on
                        // the two options until the panel is closed.
                        panelSelectItems.SetActive(true);
                        arrowSelection = ArrowSelection.Selected;
                    }
                    else
                    {
                        errorObjectText.SetActive(true);
                        errorStuffText.SetActive(false);
                        errorUselessText.SetActive(false);
                        errorObjectText.GetComponent<PopUp>().StartTimer();
                    }
                }
            }
            else if (arrowSelection == ArrowSelection.Selected)
            {
                // Upper option: go on to the hero picker starting at hero 1. Lower option: close
                // the panel and return to the list, restoring the upper marker for the next time
                // it opens.
                if (arrowSelected)
                {
                    arrowHeroes = 1;
                    arrowSelection = ArrowSelection.Heroes;
                    CheckArrowsHeroes();
                }
                else
                {
                    arrowSelection = ArrowSelection.Items;
                    arrowSelected = true;
                    selectedArrowDown.SetActive(false);
                    selectedArrowUp.SetActive(true);
                    panelSelectItems.SetActive(false);
                }
            }
            else if (arrowSelection == ArrowSelection.Heroes)
            {
                // objSelected here is still the item that opened the panel: in this level Up and
                // Down change only arrowHeroes, so CheckDescription keeps assigning the same item
                // from the unchanged virtualArrow.
                if (objSelected.GetComponent<ObjectInventory>().OBJType == ObjectInventory.Type.Object)
                {
                    // UseFood returns false without consuming anything when the hero's PV already
                    // equals its maximum; on true the item has already been removed from the
                    // inventory.
                    if (UseFood())
                    {
                        // Hide the hero cursors, close the panel and restore the upper option
                        // marker before returning to the item level.
                        SetInactiveArrowsHeroes();
                        arrowSelection = ArrowSelection.Items;
                        arrowSelected = true;
                        selectedArrowDown.SetActive(false);
                        selectedArrowUp.SetActive(true);
                        panelSelectItems.SetActive(false);

                        // Back to the first row with no scroll, rebuild and redraw, then clear
                        // objSelected; CheckDescription assigns it again on the next frame.
                        arrowHeroes = 1;
                        arrow = 1;
                        virtualArrow = 1;
                        linesJumped = 0;
                        UpdateItemList();
                        CheckArrowsItems();
                        CheckDescription();
                        objSelected = null;
                    }
                    else
                    {
                        errorObjectText.SetActive(false);
                        errorStuffText.SetActive(false);
                        errorUselessText.SetActive(true);
                        errorUselessText.GetComponent<PopUp>().StartTimer();
                    }
                }
                else if (objSelected.GetComponent<ObjectInventory>().OBJType == ObjectInventory.Type.Armor || objSelected.GetComponent<ObjectInventory>().OBJType == ObjectInventory.Type.Weapon)
                {
                    if (CheckStuffCompatibility())
                    {
                        AttributeStuff();

                        SetInactiveArrowsHeroes();
                        arrowSelection = ArrowSelection.Items;
                        arrowSelected = true;
                        selectedArrowDown.SetActive(false);
                        selectedArrowUp.SetActive(true);
                        panelSelectItems.SetActive(false);

                        arrowHeroes = 1;
                        arrow = 1;
                        virtualArrow = 1;
                        linesJumped = 0;
                        UpdateItemList();
                        CheckArrowsItems();
                        CheckDescription();
                        objSelected = null;
                    }
                    else
                    {
                        errorObjectText.SetActive(false);
                        errorUselessText.SetActive(false);
                        errorStuffText.SetActive(true);
                        errorStuffText.GetComponent<PopUp>().StartTimer();
                    }
                    
                }

            }
        }
    }

    #endregion

    #region Item List
    /// <summary>
    /// Rebuilds listItems and the list text from the inventory on gc. Each distinct OBJid of the
    /// chosen category gets one line, in order of first appearance, with " xN" added when N copies
    /// exist. Example: ids 4, 7, 4, 4 with names A and B give "A x3" then "B", count 2. Then sets
    /// noItem, redraws with the current linesJumped, sets maxArrow to min(count, 12) and
    /// virtualArrowMax to count, and clears objSelected.
    /// </summary>
    public void UpdateItemList()
    {
        int count = 0;
        string str = string.Empty;
        // newList refers to the inventory list itself; this method only reads it.
        List<GameObject> newList = gc.GetComponent<GameInventory>().inventoryList;
        List<int> checkOccurs = new List<int>();
        listItems.Clear();

        foreach (GameObject item in newList)
        {
            // checkOccurs collects ids already listed; an id is added only when its entry matches
            // the category, so each id is listed once, at its first matching copy.
            if (!AlreadyChecked(item.GetComponent<ObjectInventory>().OBJid, checkOccurs))
            {
                if (item.GetComponent<ObjectInventory>().OBJType == categoryChosen)
                {
                    checkOccurs.Add(item.GetComponent<ObjectInventory>().OBJid);
                    listItems.Add(item);

                    int occurs = FindOccurences(item.GetComponent<ObjectInventory>().OBJid, newList);
                    if (count > 0)
                    {
                        str += "\n";
                    }
                    str += item.GetComponent<ObjectInventory>().OBJname;
                    if (occurs > 1)
                    {
                        str += " x" + occurs;
                    }
                    count++;
                }
            }

        }
        if (count == 0)
        {
            noItem = true;
        }
        else
        {
            noItem = false;
        }



        // The text is stored and redrawn before maxArrow changes; UpdateListText depends only on
        // linesJumped and this new string.
        listItemsString = str;
        UpdateListText();
        maxArrow = count;
        virtualArrowMax = count;
        // 12 is the number of rows the cursor can occupy; virtualArrowMax keeps the full count for
        // scrolling.
        if (maxArrow > 12)
        {
            maxArrow = 12;
        }
        // objSelected is cleared because listItems was rebuilt; CheckDescription picks it again
        // from virtualArrow.
        objSelected = null;

        
    }

    /// <summary>
    /// Shows the single cursor whose ArrowID matches arrow and hides the rest; with noItem set all
    /// are hidden, and with arrow 0 none match either.
    /// </summary>
    private void CheckArrowsItems()
    {
        foreach (GameObject obj in arrows)
        {
            if (obj.GetComponent<ArrowID>().ID == arrow && noItem == false)
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Finds the item at 1-based position virtualArrow in listItems, writes its description and
    /// then one line per stat entry to descriptionText, and stores it in objSelected. If
    /// virtualArrow matches no item, both the text and objSelected are left as they were.
    /// </summary>
    private void CheckDescription()
    {
        int count = 0;
        foreach (GameObject item in listItems)
        {
            count++;
            if (virtualArrow == count)
            {
                // The trailing newline plus the newline before the first stat leaves one blank
                // line between the description and the stats.
                descriptionText.GetComponent<Text>().text = item.GetComponent<ObjectInventory>().description + "\n";

                foreach (string stat in item.GetComponent<ObjectInventory>().statsDescription)
                {
                    descriptionText.GetComponent<Text>().text += "\n" + stat;
                }

                objSelected = item.gameObject;
            }
        }
    }

    /// <summary>
    /// Drops the first linesJumped lines of listItemsString by stepping past that many newline
    /// characters, then copies the rest into itemsListText. Example: "A x3\nB\nC" with linesJumped
    /// 1 shows "B\nC". If linesJumped exceeded the number of newlines, the inner scan would index
    /// past the end of the string and throw; Down only increments it while a further item exists
    /// below.
    /// </summary>
    private void UpdateListText()
    {
        int linesJumpedTemp = linesJumped;
        string str = string.Empty;
        int i = 0;

        while (linesJumpedTemp > 0)
        {
            while (listItemsString[i] != '\n')
            {
                i++;
            }
            i++;
            linesJumpedTemp--;
        }
        while (i < listItemsString.Length)
        {
            str += listItemsString[i];
            i++;
        }


        itemsListText.GetComponent<Text>().text = str;
    }
    #endregion 

    #region Heroes Status
    /// <summary>
    /// Shows only the hero cursor whose ArrowID equals arrowHeroes.
    /// </summary>
    private void CheckArrowsHeroes()
    {
        foreach (GameObject obj in arrowsHeroes)
        {
            if (obj.GetComponent<ArrowID>().ID == arrowHeroes)
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides every hero cursor, used when leaving the hero level.
    /// </summary>
    private void SetInactiveArrowsHeroes()
    {
        foreach(GameObject obj in arrowsHeroes)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// Writes each hero's PV as current over max plus bonus max, e.g. PV 18, max 20 and bonus 5
    /// show "PV : 18/25". All three labels are written even when some are hidden.
    /// </summary>
    private void UpdateHeroesStats()
    {
        heroesPV1.GetComponent<Text>().text = "PV : " + gc.GetComponent<HeroesStats>().warriorPV + "/" + (gc.GetComponent<HeroesStats>().warriorMaxPV + gc.GetComponent<HeroesStats>().warriorBonusMaxPV);
        heroesPV2.GetComponent<Text>().text = "PV : " + gc.GetComponent<HeroesStats>().elfPV + "/" + (gc.GetComponent<HeroesStats>().elfMaxPV + gc.GetComponent<HeroesStats>().elfBonusMaxPV);
        heroesPV3.GetComponent<Text>().text = "PV : " + gc.GetComponent<HeroesStats>().swordsmanPV + "/" + (gc.GetComponent<HeroesStats>().swordsmanMaxPV + gc.GetComponent<HeroesStats>().swordsmanBonusMaxPV);
    }
    #endregion


    #region Clicked On an Item
    /// <summary>
    /// Heals the hero at arrowHeroes by the item's foodValue, clamped to max plus bonus max.
    /// Example: max 20, bonus 5, PV 22 and food 10 give 32, clamped to 25. Returns false, consuming
    /// nothing, when PV already equals that maximum; otherwise refreshes the PV labels, removes one
    /// copy of the item and returns true.
    /// </summary>
    private bool UseFood()
    {
        if (arrowHeroes == 1)
        {
            if (gc.GetComponent<HeroesStats>().warriorPV == (gc.GetComponent<HeroesStats>().warriorMaxPV + gc.GetComponent<HeroesStats>().warriorBonusMaxPV))
            {
                return false;
            }
            else
            {
                gc.GetComponent<HeroesStats>().warriorPV += objSelected.GetComponent<ObjectInventory>().foodValue;

                if (gc.GetComponent<HeroesStats>().warriorPV > (gc.GetComponent<HeroesStats>().warriorMaxPV + gc.GetComponent<HeroesStats>().warriorBonusMaxPV))
                {
                    gc.GetComponent<HeroesStats>().warriorPV = (gc.GetComponent<HeroesStats>().warriorMaxPV + gc.GetComponent<HeroesStats>().warriorBonusMaxPV);
                }
            }
        }
        else if (arrowHeroes == 2)
        {
            if (gc.GetComponent<HeroesStats>().elfPV == (gc.GetComponent<HeroesStats>().elfMaxPV + gc.GetComponent<HeroesStats>().elfBonusMaxPV))
            {
                return false;
            }
            else
            {
                gc.GetComponent<HeroesStats>().elfPV += objSelected.GetComponent<ObjectInventory>().foodValue;

                if (gc.GetComponent<HeroesStats>().elfPV > (gc.GetComponent<HeroesStats>().elfMaxPV + gc.GetComponent<HeroesStats>().elfBonusMaxPV))
                {
                    gc.GetComponent<HeroesStats>().elfPV = (gc.GetComponent<HeroesStats>().elfMaxPV + gc.GetComponent<HeroesStats>().elfBonusMaxPV);
                }
            }
        }
        else if (arrowHeroes == 3)
        {
            if (gc.GetComponent<HeroesStats>().swordsmanPV == (gc.GetComponent<HeroesStats>().swordsmanMaxPV + gc.GetComponent<HeroesStats>().swordsmanBonusMaxPV))
            {
                return false;
            }
            else
            {
                gc.GetComponent<HeroesStats>().swordsmanPV += objSelected.GetComponent<ObjectInventory>().foodValue;

                if (gc.GetComponent<HeroesStats>().swordsmanPV > (gc.GetComponent<HeroesStats>().swordsmanMaxPV + gc.GetComponent<HeroesStats>().swordsmanBonusMaxPV))
                {
                    gc.GetComponent<HeroesStats>().swordsmanPV = (gc.GetComponent<HeroesStats>().swordsmanMaxPV + gc.GetComponent<HeroesStats>().swordsmanBonusMaxPV);
                }
            }
        }

        // The item is removed last because DeleteItemFromList reads objSelected and, through
        // UpdateItemList, sets it to null; foodValue must be read before that.
        UpdateHeroesStats();
        DeleteItemFromList();
        return true;
    }



    #region Attribue Stuff
    /// <summary>
    /// Equips objSelected on the hero at arrowHeroes in the slot named by its OBJStuffType. An
    /// empty slot just gains the item and its bonuses. A filled slot first has the old piece's
    /// bonuses removed and the old piece appended to the inventory, then takes the new one. In each
    /// case one inventory entry with the new item's id is removed. The three hero blocks follow the
    /// same pattern on their own HeroesStats fields and ApplyStats method.
    /// </summary>
    private void AttributeStuff()
    {
        //WARRIOR
        if (arrowHeroes == 1)
        {
            // The slot is picked by OBJStuffType, and the null test on that slot decides between a
            // plain equip and a swap.
            if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Casque)
            {
                //Attribute the stuff to the right slot

                if (gc.GetComponent<HeroesStats>().warriorCasque == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsWarrior(null);

                    // The slot is assigned before DeleteItemFromList because deletion goes through
                    // UpdateItemList, which sets objSelected to null.
                    gc.GetComponent<HeroesStats>().warriorCasque = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets
                    ApplyStatsWarrior(gc.GetComponent<HeroesStats>().warriorCasque);

                    // The replaced piece goes back into the inventory before the new one is
                    // removed. DeleteItemFromList removes the last entry with the new item's id,
                    // so if both pieces share an id, the entry just appended is the one removed.
                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().warriorCasque);

                    gc.GetComponent<HeroesStats>().warriorCasque = objSelected;
                    DeleteItemFromList();
                }


            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Amulette)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().warriorAmulette == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsWarrior(null);

                    gc.GetComponent<HeroesStats>().warriorAmulette = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsWarrior(gc.GetComponent<HeroesStats>().warriorAmulette);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().warriorAmulette);

                    gc.GetComponent<HeroesStats>().warriorAmulette = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Plastron)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().warriorPlastron == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsWarrior(null);

                    gc.GetComponent<HeroesStats>().warriorPlastron = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsWarrior(gc.GetComponent<HeroesStats>().warriorPlastron);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().warriorPlastron);

                    gc.GetComponent<HeroesStats>().warriorPlastron = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Arme)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().warriorArme == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsWarrior(null);

                    gc.GetComponent<HeroesStats>().warriorArme = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsWarrior(gc.GetComponent<HeroesStats>().warriorArme);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().warriorArme);

                    gc.GetComponent<HeroesStats>().warriorArme = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.SecondItem)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().warriorSecondItem == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsWarrior(null);

                    gc.GetComponent<HeroesStats>().warriorSecondItem = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsWarrior(gc.GetComponent<HeroesStats>().warriorSecondItem);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().warriorSecondItem);

                    gc.GetComponent<HeroesStats>().warriorSecondItem = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Jambieres)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().warriorJambieres == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsWarrior(null);

                    gc.GetComponent<HeroesStats>().warriorJambieres = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsWarrior(gc.GetComponent<HeroesStats>().warriorJambieres);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().warriorJambieres);

                    gc.GetComponent<HeroesStats>().warriorJambieres = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Bottes)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().warriorBottes == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsWarrior(null);

                    gc.GetComponent<HeroesStats>().warriorBottes = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsWarrior(gc.GetComponent<HeroesStats>().warriorBottes);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().warriorBottes);

                    gc.GetComponent<HeroesStats>().warriorBottes = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
        }

        //ELF 
        if (arrowHeroes == 2)
        {
            // Elf slots, equipped through ApplyStatsElf with the same plain-equip and swap rules
            // as the warrior block.
            if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Casque)
            {
                //Attribute the stuff to the right slot

                if (gc.GetComponent<HeroesStats>().elfCasque == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsElf(null);

                    gc.GetComponent<HeroesStats>().elfCasque = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets
                    ApplyStatsElf(gc.GetComponent<HeroesStats>().elfCasque);

                    // The old Casque piece returns to the inventory list before objSelected takes
                    // the slot, and only then is one copy of the new item removed.
                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().elfCasque);

                    gc.GetComponent<HeroesStats>().elfCasque = objSelected;
                    DeleteItemFromList();
                }


            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Amulette)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().elfAmulette == null)
                {
                    //Aucune armure présente, on ajoute juste
                    ApplyStatsElf(null);

                    gc.GetComponent<HeroesStats>().elfAmulette = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsElf(gc.GetComponent<HeroesStats>().elfAmulette);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().elfAmulette);

                    gc.GetComponent<HeroesStats>().elfAmulette = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Plastron)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().elfPlastron == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsElf(null);

                    gc.GetComponent<HeroesStats>().elfPlastron = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsElf(gc.GetComponent<HeroesStats>().elfPlastron);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().elfPlastron);

                    gc.GetComponent<HeroesStats>().elfPlastron = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Arme)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().elfArme == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsElf(null);

                    gc.GetComponent<HeroesStats>().elfArme = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsElf(gc.GetComponent<HeroesStats>().elfArme);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().elfArme);

                    gc.GetComponent<HeroesStats>().elfArme = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.SecondItem)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().elfSecondItem == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsElf(null);

                    gc.GetComponent<HeroesStats>().elfSecondItem = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets
                    ApplyStatsElf(gc.GetComponent<HeroesStats>().elfSecondItem);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().elfSecondItem);

                    gc.GetComponent<HeroesStats>().elfSecondItem = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Jambieres)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().elfJambieres == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsElf(null);

                    gc.GetComponent<HeroesStats>().elfJambieres = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsElf(gc.GetComponent<HeroesStats>().elfJambieres);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().elfJambieres);

                    gc.GetComponent<HeroesStats>().elfJambieres = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Bottes)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().elfBottes == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsElf(null);

                    gc.GetComponent<HeroesStats>().elfBottes = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsElf(gc.GetComponent<HeroesStats>().elfBottes);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().elfBottes);

                    gc.GetComponent<HeroesStats>().elfBottes = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
        }

        //SWORDSMAN
        if (arrowHeroes == 3)
        {
            // Swordsman slots follow the same pattern, with bonuses moved by ApplyStatsSwordsman.
            if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Casque)
            {
                //Attribute the stuff to the right slot

                if (gc.GetComponent<HeroesStats>().swordsmanCasque == null)
                {
                    //Aucune armure présente, on ajoute juste
                    ApplyStatsSwordsman(null);

                    gc.GetComponent<HeroesStats>().swordsmanCasque = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets
                    ApplyStatsSwordsman(gc.GetComponent<HeroesStats>().swordsmanCasque);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().swordsmanCasque);

                    gc.GetComponent<HeroesStats>().swordsmanCasque = objSelected;
                    DeleteItemFromList();
                }


            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Amulette)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().swordsmanAmulette == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsSwordsman(null);

                    gc.GetComponent<HeroesStats>().swordsmanAmulette = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsSwordsman(gc.GetComponent<HeroesStats>().swordsmanAmulette);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().swordsmanAmulette);

                    gc.GetComponent<HeroesStats>().swordsmanAmulette = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Plastron)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().swordsmanPlastron == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsSwordsman(null);

                    gc.GetComponent<HeroesStats>().swordsmanPlastron = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsSwordsman(gc.GetComponent<HeroesStats>().swordsmanPlastron);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().swordsmanPlastron);

                    gc.GetComponent<HeroesStats>().swordsmanPlastron = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Arme)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().swordsmanArme == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsSwordsman(null);

                    gc.GetComponent<HeroesStats>().swordsmanArme = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsSwordsman(gc.GetComponent<HeroesStats>().swordsmanArme);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().swordsmanArme);

                    gc.GetComponent<HeroesStats>().swordsmanArme = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.SecondItem)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().swordsmanSecondItem == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsSwordsman(null);

                    gc.GetComponent<HeroesStats>().swordsmanSecondItem = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsSwordsman(gc.GetComponent<HeroesStats>().swordsmanSecondItem);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().swordsmanSecondItem);

                    gc.GetComponent<HeroesStats>().swordsmanSecondItem = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Jambieres)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().swordsmanJambieres == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsSwordsman(null);

                    gc.GetComponent<HeroesStats>().swordsmanJambieres = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsSwordsman(gc.GetComponent<HeroesStats>().swordsmanJambieres);

                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().swordsmanJambieres);

                    gc.GetComponent<HeroesStats>().swordsmanJambieres = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            else if (objSelected.GetComponent<ObjectInventory>().OBJStuffType == ObjectInventory.StuffType.Bottes)
            {
                //Attribute the stuff to the right slot
                if (gc.GetComponent<HeroesStats>().swordsmanBottes == null)
                {
                    //Aucune armure présente, on ajoute juste

                    ApplyStatsSwordsman(null);

                    gc.GetComponent<HeroesStats>().swordsmanBottes = objSelected;
                    DeleteItemFromList();
                }
                else
                {
                    //Une armure est réferencée, on la remet dans la liste des objets

                    ApplyStatsSwordsman(gc.GetComponent<HeroesStats>().swordsmanBottes);

                    // Swap path for the Bottes slot: the old piece is appended to the inventory
                    // list before the new piece's id is removed from it.
                    gc.GetComponent<GameInventory>().inventoryList.Add(gc.GetComponent<HeroesStats>().swordsmanBottes);

                    gc.GetComponent<HeroesStats>().swordsmanBottes = objSelected;
                    DeleteItemFromList();
                    UpdateItemList();
                }
            }
            
        }
    }
    #endregion

    #region ApplyStats

    /// <summary>
    /// Moves the warrior's bonus totals from oldStuff to objSelected: when oldStuff is given, its
    /// armor, max PV, mana, strength and magic power values are subtracted, then those of
    /// objSelected are added. Current PV follows the max PV bonus both ways. Example: PV 10, old
    /// pvValue 15, new pvValue 5: PV drops to -5, is raised to 1, then becomes 6.
    /// </summary>
    private void ApplyStatsWarrior(GameObject oldStuff)
    {
        if (oldStuff != null)
        {
            gc.GetComponent<HeroesStats>().warriorBonusArmor -= oldStuff.GetComponent<ObjectInventory>().armorValue;
            gc.GetComponent<HeroesStats>().warriorBonusMaxPV -= oldStuff.GetComponent<ObjectInventory>().pvValue;
            gc.GetComponent<HeroesStats>().warriorPV -= oldStuff.GetComponent<ObjectInventory>().pvValue;
            // The floor of 1 applies after removing the old piece, so taking off gear by itself
            // never leaves the hero at 0 PV or below.
            if (gc.GetComponent<HeroesStats>().warriorPV < 1)
            {
                gc.GetComponent<HeroesStats>().warriorPV = 1;
            }
            gc.GetComponent<HeroesStats>().warriorBonusMaxMana-= oldStuff.GetComponent<ObjectInventory>().manaValue;
            gc.GetComponent<HeroesStats>().warriorBonusStrength -= oldStuff.GetComponent<ObjectInventory>().strengthValue;
            gc.GetComponent<HeroesStats>().warriorBonusMagicPower -= oldStuff.GetComponent<ObjectInventory>().magicPowerValue;
        }
        gc.GetComponent<HeroesStats>().warriorBonusArmor += objSelected.GetComponent<ObjectInventory>().armorValue;
        gc.GetComponent<HeroesStats>().warriorBonusMaxPV += objSelected.GetComponent<ObjectInventory>().pvValue;
        // Current PV rises by the same pvValue as the max PV bonus, so a hero at full PV stays at
        // full PV after equipping.
        gc.GetComponent<HeroesStats>().warriorPV += objSelected.GetComponent<ObjectInventory>().pvValue;
        gc.GetComponent<HeroesStats>().warriorBonusMaxMana += objSelected.GetComponent<ObjectInventory>().manaValue;    
        gc.GetComponent<HeroesStats>().warriorBonusStrength += objSelected.GetComponent<ObjectInventory>().strengthValue;
        gc.GetComponent<HeroesStats>().warriorBonusMagicPower += objSelected.GetComponent<ObjectInventory>().magicPowerValue;

        // Refresh the labels so the new current and maximum PV show at once.
        UpdateHeroesStats();
    }
    /// <summary>
    /// Same bonus transfer as ApplyStatsWarrior on the elf fields, including the PV floor of 1
    /// after removing oldStuff.
    /// </summary>
    private void ApplyStatsElf(GameObject oldStuff)
    {
        if (oldStuff != null)
        {
            gc.GetComponent<HeroesStats>().elfBonusArmor -= oldStuff.GetComponent<ObjectInventory>().armorValue;
            gc.GetComponent<HeroesStats>().elfBonusMaxPV -= oldStuff.GetComponent<ObjectInventory>().pvValue;
            gc.GetComponent<HeroesStats>().elfPV -= oldStuff.GetComponent<ObjectInventory>().pvValue;
            if (gc.GetComponent<HeroesStats>().elfPV < 1)
            {
                gc.GetComponent<HeroesStats>().elfPV = 1;
            }
            gc.GetComponent<HeroesStats>().elfBonusMaxMana -= oldStuff.GetComponent<ObjectInventory>().manaValue;
            gc.GetComponent<HeroesStats>().elfBonusStrength -= oldStuff.GetComponent<ObjectInventory>().strengthValue;
            gc.GetComponent<HeroesStats>().elfBonusMagicPower -= oldStuff.GetComponent<ObjectInventory>().magicPowerValue;
        }
        gc.GetComponent<HeroesStats>().elfBonusArmor += objSelected.GetComponent<ObjectInventory>().armorValue;
        gc.GetComponent<HeroesStats>().elfBonusMaxPV += objSelected.GetComponent<ObjectInventory>().pvValue;
        gc.GetComponent<HeroesStats>().elfPV += objSelected.GetComponent<ObjectInventory>().pvValue;
        gc.GetComponent<HeroesStats>().elfBonusMaxMana += objSelected.GetComponent<ObjectInventory>().manaValue;
        gc.GetComponent<HeroesStats>().elfBonusStrength += objSelected.GetComponent<ObjectInventory>().strengthValue;
        gc.GetComponent<HeroesStats>().elfBonusMagicPower += objSelected.GetComponent<ObjectInventory>().magicPowerValue;

        UpdateHeroesStats();
    }
    /// <summary>
    /// Same bonus transfer as ApplyStatsWarrior on the swordsman fields, including the PV floor of
    /// 1 after removing oldStuff.
    /// </summary>
    private void ApplyStatsSwordsman(GameObject oldStuff)
    {
        if (oldStuff != null)
        {
            gc.GetComponent<HeroesStats>().swordsmanBonusArmor -= oldStuff.GetComponent<ObjectInventory>().armorValue;
            gc.GetComponent<HeroesStats>().swordsmanBonusMaxPV -= oldStuff.GetComponent<ObjectInventory>().pvValue;
            gc.GetComponent<HeroesStats>().swordsmanPV -= oldStuff.GetComponent<ObjectInventory>().pvValue;
            if (gc.GetComponent<HeroesStats>().swordsmanPV < 1)
            {
                gc.GetComponent<HeroesStats>().swordsmanPV = 1;
            }
            gc.GetComponent<HeroesStats>().swordsmanBonusMaxMana -= oldStuff.GetComponent<ObjectInventory>().manaValue;
            gc.GetComponent<HeroesStats>().swordsmanBonusStrength -= oldStuff.GetComponent<ObjectInventory>().strengthValue;
            gc.GetComponent<HeroesStats>().swordsmanBonusMagicPower -= oldStuff.GetComponent<ObjectInventory>().magicPowerValue;
        }
        gc.GetComponent<HeroesStats>().swordsmanBonusArmor += objSelected.GetComponent<ObjectInventory>().armorValue;
        gc.GetComponent<HeroesStats>().swordsmanBonusMaxPV += objSelected.GetComponent<ObjectInventory>().pvValue;
        gc.GetComponent<HeroesStats>().swordsmanPV += objSelected.GetComponent<ObjectInventory>().pvValue;
        gc.GetComponent<HeroesStats>().swordsmanBonusMaxMana += objSelected.GetComponent<ObjectInventory>().manaValue;
        gc.GetComponent<HeroesStats>().swordsmanBonusStrength += objSelected.GetComponent<ObjectInventory>().strengthValue;
        gc.GetComponent<HeroesStats>().swordsmanBonusMagicPower += objSelected.GetComponent<ObjectInventory>().magicPowerValue;


        UpdateHeroesStats();
    }
    #endregion
    #endregion

    #region Misc

    /// <summary>
    /// Removes one inventory entry carrying objSelected's OBJid, the last one in list order, then
    /// rebuilds the item list. If no copy with that id remains, the cursor row is pulled back
    /// within virtualArrowMax and the cursors are redrawn.
    /// </summary>
    private void DeleteItemFromList()
    {
        //Supprimer
        int i = 0;
        int index = 0;
        // The id is saved first because UpdateItemList below sets objSelected to null.
        int idhold = objSelected.GetComponent<ObjectInventory>().OBJid;

        foreach (GameObject item in gc.GetComponent<GameInventory>().inventoryList)
        {
            // index keeps being overwritten, so the last match wins; matching is by id, so the
            // entry removed is any copy with that id, not necessarily the objSelected instance.
            if (item.GetComponent<ObjectInventory>().OBJid == objSelected.GetComponent<ObjectInventory>().OBJid)
            {
                index = i;
            }
            i++;
        }
        gc.GetComponent<GameInventory>().inventoryList.RemoveAt(index);

        UpdateItemList();

        // listItems holds at most one entry per id, so this count is 0 or 1, and 0 means the last
        // copy was used. Example: 3 items with the cursor on row 3; using the third item's last
        // copy leaves virtualArrowMax 2, and arrow becomes 2.
        if (FindOccurences(idhold, listItems) == 0)
        {
            if (arrow>virtualArrowMax)
            {
                arrow = virtualArrowMax;
            }
            CheckArrowsItems();
        }
    }

    /// <summary>
    /// Counts entries of newList with the given OBJid by a linear scan; 0 for an empty list. Called
    /// with the inventory to get stack sizes and with listItems to test presence.
    /// </summary>
    private int FindOccurences(int idOccur, List<GameObject> newList)
    {
        int count = 0;

        foreach(GameObject item in newList)
        {
            if (item.GetComponent<ObjectInventory>().OBJid == idOccur)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Linear membership test on the ids collected so far; true as soon as one matches, false for
    /// an empty list.
    /// </summary>
    private bool AlreadyChecked(int idOccur, List<int> listID)
    {
        
        foreach(int id in listID)
        {
            if (idOccur == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only when the item's heroType matches the hero index: Warrior with 1, ELf with 2,
    /// Swordsman with 3. Any other pairing gives false.
    /// </summary>
    private bool CheckStuffCompatibility()
    {
        if (objSelected.GetComponent<ObjectInventory>().heroType == ObjectInventory.HeroesType.Warrior && arrowHeroes == 1)
        {
            return true;
        }
        else if (objSelected.GetComponent<ObjectInventory>().heroType == ObjectInventory.HeroesType.ELf && arrowHeroes == 2)
        {
            // It's ok
            return true;
        }
        else if (objSelected.GetComponent<ObjectInventory>().heroType == ObjectInventory.HeroesType.Swordsman && arrowHeroes == 3)
        {
            //It's ok
            return true;
        }
        return false;
    }

    /// <summary>
    /// Puts the menu back in the item level at the top of the list with the action panel closed,
    /// refreshes the PV labels, rebuilds the list, then shows PV and name labels for the ally
    /// count. The chosen category is kept. An ally count other than 1 or 2 shows all three heroes.
    /// </summary>
    public void StartCursor()
    {
        UpdateHeroesStats();
        arrow = 1;
        virtualArrow = 1;
        arrowSelection = ArrowSelection.Items;
        arrowSelected = true;
        panelSelectItems.SetActive(false);
        selectedArrowDown.SetActive(false);
        selectedArrowUp.SetActive(true);

        linesJumped = 0;
        UpdateItemList();
        CheckArrowsItems();


        // Hero 1's PV label is shown in every case, and no name label for hero 1 is changed here.
        if (gc.GetComponent<GameControl>().alliesNumber == 1)
        {
            heroesPV1.SetActive(true);
            heroesPV2.SetActive(false);
            heroesPV3.SetActive(false);

            nameHero2.SetActive(false);
            nameHero3.SetActive(false);
        }

        else if (gc.GetComponent<GameControl>().alliesNumber == 2)
        {
            heroesPV1.SetActive(true);
            heroesPV2.SetActive(true);
            heroesPV3.SetActive(false);

            nameHero2.SetActive(true);
            nameHero3.SetActive(false);
        }
        else
        {
            heroesPV1.SetActive(true);
            heroesPV2.SetActive(true);
            heroesPV3.SetActive(true);

            nameHero2.SetActive(true);
            nameHero3.SetActive(true);
        }

    }

    /// <summary>
    /// Steps back one level and reports whether the caller may close the menu: true only in the
    /// item level. From the action panel it closes the panel and returns to the list; from the hero
    /// picker it hides the hero cursors and returns to the panel; both of these return false.
    /// </summary>
    public bool CloseChild()
    {
        if (arrowSelection == ArrowSelection.Items)
        {
            return true;
        }

        else if (arrowSelection == ArrowSelection.Selected)
        {
            arrowSelection = ArrowSelection.Items;
            arrowSelected = true;
            selectedArrowDown.SetActive(false);
            selectedArrowUp.SetActive(true);
            panelSelectItems.SetActive(false);
            return false;
        }

        else if (arrowSelection == ArrowSelection.Heroes)
        {
            arrowSelection = ArrowSelection.Selected;
            // arrowHeroes goes back to 1, the same start Space gives when it opens the picker
            // again.
            arrowHeroes = 1;
            SetInactiveArrowsHeroes();
            return false;
        }
        // Reached only if arrowSelection holds a value outside its three members.
        return false;

    }
    #endregion
}
