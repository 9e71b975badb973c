/*
 * Runs a skill menu that lists one hero's unlocked skills, moves a cursor over them and spends
 * skill points to raise the selected skill's level. The gc object holds the shared state. Its
 * HeroesSkills component stores the skill lists, unlock flags, levels and points for each hero,
 * and its HeroesStats component stores hero levels. StartCursor resets the cursor and builds the
 * list; Update then handles the arrow, Tab and Space keys and refreshes the cursor marker and
 * description panel every frame. The list text is kept as one newline-joined string and scrolled
 * by dropping its leading lines. The cursor tracks both a screen row and an index into the full
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class MenuSkills : MonoBehaviour {

    public enum HeroesSkillTab
    {
        Warrior,
        Elf,
        Swordsman
    };

    /// <summary>
    /// UI objects that are rewritten on refresh. gc carries GameControl, HeroesSkills and
    /// HeroesStats. The three error objects are pop-ups started through PopUp.StartTimer.
    /// </summary>
    public GameObject gc, panelMenu, itemsListText, nameText, descriptionText, descriptionNextLevelText, levelNeededText,
    levelText, manaText, craftText, heroSprite, heroInfos, errorLevelText, errorPointsText, errorCharacterText;
    /// <summary>
    /// Cursor markers; only the one whose ArrowID.ID equals arrow is active.
    /// </summary>
    public GameObject[] arrows;
    public Sprite spriteWarrior, spriteElf, spriteSwordsman;
    /// <summary>
    /// Unlocked skills of the current tab in display order, so entry n (counting from 1) matches
    /// virtualArrow n.
    /// </summary>
    private List<GameObject> listItems = new List<GameObject>();
    /// <summary>
    /// arrow is the on-screen row, from 1 to maxArrow, where maxArrow is the skill count capped at
    /// 12. virtualArrow is the position in the whole list, from 1 to virtualArrowMax, which is the
    /// uncapped count. The difference between the two is the number of lines scrolled.
    /// </summary>
    private int arrow = 1, maxArrow, virtualArrow = 1, virtualArrowMax;

    private HeroesSkillTab tabHero;
    private GameObject objSelected;
    /// <summary>
    /// listItemsString holds the names of listItems joined by newlines. linesJumped counts how many
    /// leading lines are scrolled off.
    /// </summary>
    private string listItemsString;
    private int linesJumped;

    void Update() 
	{
        CheckUpdate();
    }

    private void CheckUpdate()
    {
        
        // Up moves both cursors back. When the screen row would go above 1, it stays at 1 and the
        // list scrolls back one line if it had been scrolled.
        if (Input.GetKeyDown(KeyCode.UpArrow))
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
                    this.UpdateListText();
                }
            }
        }

        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            // TriggerVirtual stays true only while the list still has an item below the cursor, so
            // the list scrolls only then. With 15 skills, for example, Down at row 12 and index 12
            // gives index 13, keeps the row at 12, sets linesJumped to 1 and starts the text from
            // the second name. At index 15, a further Down changes nothing.
            bool TriggerVirtual = true;
            arrow++;
            virtualArrow++;

            if (virtualArrow > virtualArrowMax)
            {
                TriggerVirtual = false;
                virtualArrow = virtualArrowMax;
            }

            if (arrow > maxArrow)
            {
                arrow = maxArrow;
                if (TriggerVirtual)
                {
                    linesJumped++;
                    this.UpdateItemList();
                }
            }
        }

        else if (Input.GetKeyDown(KeyCode.Tab))
        {

            // Tab cycles heroes according to GameControl.alliesNumber. With 2 allies, Warrior and
            // Elf alternate; with more, Swordsman follows Elf and Warrior follows Swordsman. With
            // 1 or fewer, the Warrior tab stays and an error pop-up appears.
            if(tabHero == HeroesSkillTab.Warrior)
            {
                if (gc.GetComponent<GameControl>().alliesNumber > 1)
                {
                    tabHero = HeroesSkillTab.Elf;
                    this.UpdateHeroInfos();
                }
                else
                {       
                    errorCharacterText.SetActive(true);
                    errorCharacterText.GetComponent<PopUp>().StartTimer();
                }
            }
            else if (tabHero == HeroesSkillTab.Elf)
            {
                if (gc.GetComponent<GameControl>().alliesNumber == 2)
                {
                    tabHero = HeroesSkillTab.Warrior;
                }

                if (gc.GetComponent<GameControl>().alliesNumber > 2)
                {
                    tabHero = HeroesSkillTab.Swordsman;
                }
                this.UpdateHeroInfos();
            }
            else if (tabHero == HeroesSkillTab.Swordsman)
            {
                tabHero = HeroesSkillTab.Warrior;
                this.UpdateHeroInfos();
            }
           
            // Every Tab press, even one that stays on the same hero, puts the cursor back on the
            // first row and rebuilds the list unscrolled.
            arrow = 1;
            virtualArrow = 1;
            this.CheckArrowsItems();
            linesJumped = 0;
            this.UpdateItemList();
        }

        // These run every frame, so the marker and the description panel always follow the current
        // arrow and virtualArrow.
        this.CheckArrowsItems();
        this.CheckDescription();

        // Space raises the selected skill by one level for the current hero when three conditions
        // hold: the hero has a point left, the skill is below levelMax, and the hero's level
        // reaches levelNeeded. A level that is too low shows the level error, and zero points
        // shows the points error. A skill already at its maximum, with points left, gets no change
        // and no message. The skill acted on is the objSelected that CheckDescription picked just
        // above.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (tabHero == HeroesSkillTab.Warrior)
            {
                if (gc.GetComponent<HeroesSkills>().WarriorPoints > 0 && gc.GetComponent<HeroesSkills>().WarriorSkillsLevel[objSelected.GetComponent<Skill>().id] < objSelected.GetComponent<Skill>().levelMax)
                {
                    if (gc.GetComponent<HeroesStats>().warriorLevel >= objSelected.GetComponent<Skill>().levelNeeded)
                    {      
                        // The level and the point are both changed on the shared HeroesSkills
                        // component. The header and description are then redrawn to show the new
                        // values.
                        gc.GetComponent<HeroesSkills>().WarriorSkillsLevel[objSelected.GetComponent<Skill>().id]++;
                        gc.GetComponent<HeroesSkills>().WarriorPoints--;
                        this.UpdateHeroInfos();
                        this.CheckDescription();
                    }
                    else
                    {
                        errorLevelText.SetActive(true);
                        errorLevelText.GetComponent<PopUp>().StartTimer();
                    }
                }
                else if (gc.GetComponent<HeroesSkills>().WarriorPoints == 0)
                {
                    errorPointsText.SetActive(true);
                    errorPointsText.GetComponent<PopUp>().StartTimer();
                }
            }
            else if (tabHero == HeroesSkillTab.Elf)
            {
                if (gc.GetComponent<HeroesSkills>().ElfPoints > 0 && gc.GetComponent<HeroesSkills>().ElfSkillsLevel[objSelected.GetComponent<Skill>().id] < objSelected.GetComponent<Skill>().levelMax)
                {
                    if (gc.GetComponent<HeroesStats>().elfLevel >= objSelected.GetComponent<Skill>().levelNeeded)
                    {
                        gc.GetComponent<HeroesSkills>().ElfSkillsLevel[objSelected.GetComponent<Skill>().id]++;
                        gc.GetComponent<HeroesSkills>().ElfPoints--;
                        this.UpdateHeroInfos();
                        this.CheckDescription();
                    }
                    else
                    {
                        errorLevelText.SetActive(true);
                        errorLevelText.GetComponent<PopUp>().StartTimer();
                    }
                }
                else if (gc.GetComponent<HeroesSkills>().ElfPoints == 0)
                {
                    errorPointsText.SetActive(true);
                    errorPointsText.GetComponent<PopUp>().StartTimer();
                }
            }
            else if (tabHero == HeroesSkillTab.Swordsman)
            {
                if (gc.GetComponent<HeroesSkills>().SwordsmanPoints > 0 && gc.GetComponent<HeroesSkills>().SwordsmanSkillsLevel[objSelected.GetComponent<Skill>().id] < objSelected.GetComponent<Skill>().levelMax)
                {
                    if (gc.GetComponent<HeroesStats>().swordsmanLevel >= objSelected.GetComponent<Skill>().levelNeeded)
                    {
                        gc.GetComponent<HeroesSkills>().SwordsmanSkillsLevel[objSelected.GetComponent<Skill>().id]++;
                        gc.GetComponent<HeroesSkills>().SwordsmanPoints--;
                        this.UpdateHeroInfos();
                        this.CheckDescription();
                    }
                    else
                    {
                        errorLevelText.SetActive(true);
                        errorLevelText.GetComponent<PopUp>().StartTimer();
                    }
                }
                else if (gc.GetComponent<HeroesSkills>().SwordsmanPoints == 0)
                {
                    errorPointsText.SetActive(true);
                    errorPointsText.GetComponent<PopUp>().StartTimer();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds listItems and the list text from the current tab's skill list, keeping only skills
    /// whose unlock flag, indexed by Skill.id, is set. The text is redrawn with the current
    /// linesJumped. virtualArrowMax becomes the number of skills kept, and maxArrow the same number
    /// capped at 12.
    /// </summary>
    public void UpdateItemList()
    {
        int i = 0;
        String str = string.Empty;

        listItems.Clear();

        if (tabHero == HeroesSkillTab.Warrior)
        {
            List<GameObject> list = gc.GetComponent<HeroesSkills>().WarriorList;
            foreach (GameObject go in list)
            {
                if (gc.GetComponent<HeroesSkills>().WarriorSkillsUnlocked[go.GetComponent<Skill>().id])
                {
                    listItems.Add(go);

                    // A newline goes only between names, so the text has no leading or trailing
                    // line break.
                    if (i > 0)
                    {
                        str += "\n";
                    }
                    str += go.GetComponent<Skill>().skillName;
                    i++;
                }
            }     
        }
        else if (tabHero == HeroesSkillTab.Elf)
        {
            List<GameObject> list = gc.GetComponent<HeroesSkills>().ElfList;
            foreach (GameObject go in list)
            {
                if (gc.GetComponent<HeroesSkills>().ElfSkillsUnlocked[go.GetComponent<Skill>().id])
                {
                    listItems.Add(go);

                    if (i > 0)
                    {
                        str += "\n";
                    }
                    str += go.GetComponent<Skill>().skillName;
                    i++;
                }
            }
        }
        else if (tabHero == HeroesSkillTab.Swordsman)
        {
            List<GameObject> list = gc.GetComponent<HeroesSkills>().SwordsmanList;
            foreach (GameObject go in list)
            {
                if (gc.GetComponent<HeroesSkills>().SwordsmanSkillsUnlocked[go.GetComponent<Skill>().id])
                {
                    listItems.Add(go);

                    if (i > 0)
                    {
                        str += "\n";
                    }
                    str += go.GetComponent<Skill>().skillName;
                    i++;
                }
            }
        }

        this.listItemsString = str;
        this.UpdateListText();
        this.maxArrow = i;
        this.virtualArrowMax = i;

        // The screen cursor never goes past row 12; items beyond that are reached by scrolling.
        if (this.maxArrow > 12)
        {
            this.maxArrow = 12;
        }
    }

    private void CheckArrowsItems()
    {
        foreach (GameObject go in arrows)
        {
            if (go.GetComponent<ArrowID>().ID == arrow)
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Finds the listItems entry at position virtualArrow, stores it as objSelected, and fills the
    /// panel from its Skill data and the hero's current level in that skill. If no entry matches,
    /// as with an empty list, every text and objSelected keep their previous values.
    /// </summary>
    private void CheckDescription()
    {
        int i = 0;
        foreach (GameObject go in listItems)
        {
            i++;
            if (virtualArrow == i)
            {
                objSelected = go.gameObject;

                int skillLevel = 0;

                if (tabHero == HeroesSkillTab.Warrior)
                {
                    skillLevel = gc.GetComponent<HeroesSkills>().WarriorSkillsLevel[objSelected.GetComponent<Skill>().id]; 
                }
                else if(tabHero == HeroesSkillTab.Elf)
                {
                    skillLevel = gc.GetComponent<HeroesSkills>().ElfSkillsLevel[objSelected.GetComponent<Skill>().id];
                    
                }
                else if (tabHero == HeroesSkillTab.Swordsman)
                {
                    skillLevel = gc.GetComponent<HeroesSkills>().SwordsmanSkillsLevel[objSelected.GetComponent<Skill>().id];
                }

                // descriptionEffect is indexed by the current level, so level 0 uses the first
                // entry.
                descriptionText.GetComponent<Text>().text = this.GetStringDescripton(go.GetComponent<Skill>().descriptionEffect[skillLevel]);
                levelNeededText.GetComponent<Text>().text = "Requiert niveau : " + go.GetComponent<Skill>().levelNeeded;
                nameText.GetComponent<Text>().text = go.GetComponent<Skill>().skillName;
                manaText.GetComponent<Text>().text = "Mana : " + go.GetComponent<Skill>().manaCost; 
                levelText.GetComponent<Text>().text = "Niveau : " + skillLevel + "/" + go.GetComponent<Skill>().levelMax;

                if (!objSelected.GetComponent<Skill>().isFromCraft)
                {
                    craftText.GetComponent<Text>().text = string.Empty;
                }
                else
                {
                    craftText.GetComponent<Text>().text = "Craft";
                }
                                
                // For the next-level text, level 0 shows the learn message and levelMax shows the
                // maximum message. Any level in between reads descriptionNextLevel[level - 1]. For
                // example, level 2 of 5 shows descriptionEffect[2] above and
                // descriptionNextLevel[1] here.
                if (skillLevel == 0)
                {
                    descriptionNextLevelText.GetComponent<Text>().text = "Apprend la compétence.";
                }
                else if (skillLevel == go.GetComponent<Skill>().levelMax)
                {
                    descriptionNextLevelText.GetComponent<Text>().text = "La compétence est au niveau maximum.";
                }
                else
                {
                    descriptionNextLevelText.GetComponent<Text>().text = this.GetStringDescripton(go.GetComponent<Skill>().descriptionNextLevel[skillLevel - 1]);
                }      
            }
        }
    }

    /// <summary>
    /// Skips linesJumped newline-terminated lines from the start of the list text and shows the
    /// rest. For example, with names A, B and C joined by newlines and linesJumped at 1, i stops
    /// just past the first newline at index 2, and the text shown is B and C on two lines.
    /// </summary>
    private void UpdateListText()
    {
        int linesJumpedTemp = linesJumped;
        int i = 0;
        string str = string.Empty;

        while ( linesJumpedTemp > 0)
        {
            while (this.listItemsString[i] != '\n')
            {
                i++;
            }
            i++;
            linesJumpedTemp--;
        }

        while (i < this.listItemsString.Length)
        {
            str += this.listItemsString[i];
            i++;
        }

        this.itemsListText.GetComponent<Text>().text = str;
    }


    /// <summary>
    /// Shows the current hero's portrait and a four-line header: a fixed name, the level from
    /// HeroesStats, the unspent points from HeroesSkills and a class label.
    /// </summary>
    private void UpdateHeroInfos()
    {
        if (tabHero == HeroesSkillTab.Warrior)
        {
            heroSprite.GetComponent<Image>().sprite = this.spriteWarrior;
            heroInfos.GetComponent<Text>().text = "Chrom\nNiveau " + gc.GetComponent<HeroesStats>().warriorLevel + "\n" + gc.GetComponent<HeroesSkills>().WarriorPoints + " Points\nGuerrier";
        }
        else if (tabHero == HeroesSkillTab.Elf)
        {
            heroSprite.GetComponent<Image>().sprite = this.spriteElf;
            heroInfos.GetComponent<Text>().text = "Nynor\nNiveau " + gc.GetComponent<HeroesStats>().elfLevel + "\n" + gc.GetComponent<HeroesSkills>().ElfPoints + " Points\nMagicienne";
        }
        else if (tabHero == HeroesSkillTab.Swordsman)
        {
            heroSprite.GetComponent<Image>().sprite = this.spriteSwordsman;
            heroInfos.GetComponent<Text>().text = "Robin\nNiveau " + gc.GetComponent<HeroesStats>().swordsmanLevel + "\n" + gc.GetComponent<HeroesSkills>().SwordsmanPoints + " Points\nAssassin";
        }
    }


    /// <summary>
    /// Turns each backslash character in a stored description into a line break and copies every
    /// other character unchanged. For example, A\B becomes A, a line break, then B.
    /// </summary>
    private string GetStringDescripton(string str)
    {
        string newStr = string.Empty;
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] != '\\')
            {
                newStr += str[i];
            }
            else
            {
                newStr += '\n';
            }
        }

        return newStr;
    }

    /// <summary>
    /// Resets the menu to the Warrior tab, the first row and no scroll, then draws the header, the
    /// cursor marker and the list. The per-frame description and the Space action both work on the
    /// list that this call builds.
    /// </summary>
    public void StartCursor()
    {
        arrow = 1;
        virtualArrow = 1;
        linesJumped = 0;        
        tabHero = HeroesSkillTab.Warrior;
        this.UpdateHeroInfos();
        this.CheckArrowsItems();
        this.UpdateItemList();
    }
}
