/*
 * Runs the heroes panel of the in-game menu: an up/down cursor over seven equipment slots, Tab to
 * cycle between heroes, and text showing the current hero's stats and the item in the highlighted
 * slot. StartCursor puts the cursor on slot 1 and the tab on Warrior, then writes the stats and
 * fills the equipment cache. After that, Update moves the cursor each frame, and a Tab press
 * switches hero and rebuilds both. Every stat and equipment value is read from the HeroesStats
 * component on gc. The stuffItems cache is refreshed only by StartCursor or a Tab press, so
 * equipment changes made while the panel is open stay hidden until one of those runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuHeroes : MonoBehaviour {

    /// <summary>
    /// Read for its GameControl component (alliesNumber) and its HeroesStats component; every stat
    /// and equipment lookup goes through it.
    /// </summary>
    public GameObject gc;
    /// <summary>
    /// Cursor markers, each with an ArrowID; CheckArrows activates every marker whose ID equals
    /// arrow and hides the rest.
    /// </summary>
    public GameObject[] arrows;
    /// <summary>
    /// 1-based cursor position, clamped to 1..maxArrow; CheckStuff uses arrow - 1 as the stuffItems
    /// index.
    /// </summary>
    private int arrow = 1;

    public enum TabHeroes { Warrior, Elf, Swordsman }
    /// <summary>
    /// Starts as Warrior, the first enum value, and StartCursor sets it back to Warrior each time
    /// the panel opens.
    /// </summary>
    private TabHeroes tabHero;
    public GameObject statsText;
    public GameObject tabText;
    public GameObject tabImage;

    /// <summary>
    /// Must not exceed the length of stuffItems (7), or CheckStuff would index past the end of the
    /// array when the cursor reaches the bottom.
    /// </summary>
    private int maxArrow = 7;

    /// <summary>
    /// Slot order as filled by UpdateStuffList: 0 Casque, 1 Amulette, 2 Plastron, 3 Arme, 4
    /// SecondItem, 5 Jambieres, 6 Bottes; a null entry means that slot is empty.
    /// </summary>
    private GameObject[] stuffItems = new GameObject[7];

    public GameObject stuffText;

    /// <summary>
    /// Shown, with its PopUp timer started, when Tab is pressed while only one ally is available.
    /// </summary>
    public GameObject errorCharacterText;

    /// <summary>
    /// Portraits put into tabImage by UpdateHeroesStats, one per tab value.
    /// </summary>
    public Sprite spriteGuerrier;
    public Sprite spriteElfe;
    public Sprite spriteEpeiste;

	// Update is called once per frame
	void Update () {
        // Up and Down clamp instead of wrapping: Up on slot 1 stays on 1, and Down on slot 7 stays
        // on 7. The else-if chain handles only one of Up, Down or Tab per frame.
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
            if (arrow > maxArrow)
            {
                arrow = maxArrow;
              
            }
        }

        else if (Input.GetKeyDown(KeyCode.Tab))
        {
          
            // The next tab depends on alliesNumber. With 1 ally, Warrior stays selected and the
            // error pop-up appears. With 2, the tab goes Warrior → Elf → Warrior. With 3 or more,
            // it goes Warrior → Elf → Swordsman → Warrior. From Elf with fewer than 2 allies,
            // neither branch matches and the tab stays on Elf.
            if (tabHero == TabHeroes.Warrior)
            {
                if (gc.GetComponent<GameControl>().alliesNumber > 1)
                {
                    tabHero = TabHeroes.Elf;
                }
                else
                {
                    errorCharacterText.SetActive(true);
                    errorCharacterText.GetComponent<PopUp>().StartTimer();
                }
                
            }
            else if (tabHero == TabHeroes.Elf)
            {
                if (gc.GetComponent<GameControl>().alliesNumber > 2)
                {
                    tabHero = TabHeroes.Swordsman;
                }
                else if (gc.GetComponent<GameControl>().alliesNumber == 2)
                {
                    tabHero = TabHeroes.Warrior;
                }
       
            }
            else if (tabHero == TabHeroes.Swordsman)
            {
                tabHero = TabHeroes.Warrior;
            }
            // Runs after every Tab press, even when the tab did not change. The cursor goes back
            // to slot 1 so the description shows the new hero's first slot.
            UpdateStuffList();
            UpdateHeroesStats();
            arrow = 1;
        }
        // Both run every frame whatever the input, so the highlight and the item text always
        // follow arrow and the current contents of stuffItems.
        CheckArrows();
        CheckStuff();
	}

    /// <summary>
    /// If no marker's ID equals arrow, no marker is shown; if several share that ID, all of them
    /// are shown.
    /// </summary>
    private void CheckArrows()
    {
        foreach (GameObject a in arrows)
        {
            if (a.GetComponent<ArrowID>().ID == arrow)
            {
                a.SetActive(true);
            }
            else
            {
                a.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rewrites the item text every frame from the cached slot under the cursor; the item must
    /// carry an ObjectInventory component.
    /// </summary>
    private void CheckStuff()
    {
        if (stuffItems[arrow - 1] != null)
        {
            // The name line is followed by one line per description string. Example: name "X" with
            // descriptions "a" and "b" gives "X\n\na\nb", so a blank line separates the name from
            // the stats.
            stuffText.GetComponent<Text>().text = stuffItems[arrow - 1].GetComponent<ObjectInventory>().OBJname + "\n";  
            foreach (string t in stuffItems[arrow-1].GetComponent<ObjectInventory>().statsDescription)
            {
                stuffText.GetComponent<Text>().text += "\n" + t;
            }
            
        }
        else
        {
            // Shown whenever the highlighted slot holds null.
            stuffText.GetComponent<Text>().text = "Pas d'équipement équipé à cet emplacement.";
        }
        
    }

    /// <summary>
    /// Writes the name, portrait and stat block for the current tab. PV, Mana, Force, Magie and
    /// Armure each show base + bonus, then the two parts in brackets. Example: PV 40, MaxPV 50,
    /// BonusMaxPV 10 gives "PV : 40/60 (50 + 10)". The brackets around each sum make numeric fields
    /// add before they are joined to the string; without them, 50 and 10 would be written side by
    /// side. Mana shows only the total maximum, not the current value. Resistances are shown as
    /// stored, with no bonus part.
    /// </summary>
    private void UpdateHeroesStats()
    {
        if (tabHero == TabHeroes.Warrior)
        {
            tabText.GetComponent<Text>().text = "Chrom";
            tabImage.GetComponent<Image>().sprite = spriteGuerrier;
            statsText.GetComponent<Text>().text = "Statistiques :\n" +
                "PV : " + gc.GetComponent<HeroesStats>().warriorPV + "/" + (gc.GetComponent<HeroesStats>().warriorMaxPV + gc.GetComponent<HeroesStats>().warriorBonusMaxPV) + 
                " (" + gc.GetComponent<HeroesStats>().warriorMaxPV + " + " + gc.GetComponent<HeroesStats>().warriorBonusMaxPV + ")" + "\n" +
                "Mana : " + (gc.GetComponent<HeroesStats>().warriorMaxMana + gc.GetComponent<HeroesStats>().warriorBonusMaxMana) + 
                " (" + gc.GetComponent<HeroesStats>().warriorMaxMana + " + " + gc.GetComponent<HeroesStats>().warriorBonusMaxMana + ")" + "\n" +
                "Force : " + (gc.GetComponent<HeroesStats>().warriorStrength + gc.GetComponent<HeroesStats>().warriorBonusStrength).ToString() +
                " (" + gc.GetComponent<HeroesStats>().warriorStrength + " + " + gc.GetComponent<HeroesStats>().warriorBonusStrength + ")" + "\n" +
                "Magie : " + (gc.GetComponent<HeroesStats>().warriorMagicPower + gc.GetComponent<HeroesStats>().warriorBonusMagicPower).ToString() +
                " (" + gc.GetComponent<HeroesStats>().warriorMagicPower + " + " + gc.GetComponent<HeroesStats>().warriorBonusMagicPower + ")" + "\n" +
                "Armure : " + (gc.GetComponent<HeroesStats>().warriorArmor + gc.GetComponent<HeroesStats>().warriorBonusArmor).ToString() +
                " (" + gc.GetComponent<HeroesStats>().warriorArmor + " + " + gc.GetComponent<HeroesStats>().warriorBonusArmor + ")" + "\n" +
                "\nRésistances : \n" +
                "Feu : " + gc.GetComponent<HeroesStats>().warriorFireResistance.ToString() + 
                "\nEau : " + gc.GetComponent<HeroesStats>().warriorWaterResistance.ToString() +
                "\nFoudre : " + gc.GetComponent<HeroesStats>().warriorElecResistance.ToString();
        }

        else if (tabHero == TabHeroes.Elf)
        {
            // Same layout as the Warrior block, using the elf fields; format changes have to be
            // repeated in all three branches to keep them alike.
            tabText.GetComponent<Text>().text = "Nynor";
            tabImage.GetComponent<Image>().sprite = spriteElfe;
            statsText.GetComponent<Text>().text = "Statistiques :\n" +
              "PV : " + gc.GetComponent<HeroesStats>().elfPV + "/" + (gc.GetComponent<HeroesStats>().elfMaxPV + gc.GetComponent<HeroesStats>().elfBonusMaxPV) + 
              " (" + gc.GetComponent<HeroesStats>().elfMaxPV + " + " + gc.GetComponent<HeroesStats>().elfBonusMaxPV + ")" + "\n" +
              "Mana : " + (gc.GetComponent<HeroesStats>().elfMaxMana + gc.GetComponent<HeroesStats>().elfBonusMaxMana) +
              " (" + gc.GetComponent<HeroesStats>().elfMaxMana + " + " + gc.GetComponent<HeroesStats>().elfBonusMaxMana + ")" + "\n" +
              "Force : " + (gc.GetComponent<HeroesStats>().elfStrength + gc.GetComponent<HeroesStats>().elfBonusStrength).ToString() +
              " (" + gc.GetComponent<HeroesStats>().elfStrength + " + " + gc.GetComponent<HeroesStats>().elfBonusStrength + ")" + "\n" +
              "Magie : " + (gc.GetComponent<HeroesStats>().elfMagicPower + gc.GetComponent<HeroesStats>().elfBonusMagicPower).ToString() +
              " (" + gc.GetComponent<HeroesStats>().elfMagicPower + " + " + gc.GetComponent<HeroesStats>().elfBonusMagicPower + ")" + "\n" +
              "Armure : " + (gc.GetComponent<HeroesStats>().elfArmor + gc.GetComponent<HeroesStats>().elfBonusArmor).ToString() +
                " (" + gc.GetComponent<HeroesStats>().elfArmor + " + " + gc.GetComponent<HeroesStats>().elfBonusArmor + ")" + "\n" +
              "\nRésistances : \n" +
              "Feu : " + gc.GetComponent<HeroesStats>().elfFireResistance.ToString() +
              "\nEau : " + gc.GetComponent<HeroesStats>().elfWaterResistance.ToString() +
              "\nFoudre : " + gc.GetComponent<HeroesStats>().elfElecResistance.ToString();
        }

        else if (tabHero == TabHeroes.Swordsman)
        {
            // Same layout again, using the swordsman fields.
            tabText.GetComponent<Text>().text = "Robin";
            tabImage.GetComponent<Image>().sprite = spriteEpeiste;
            statsText.GetComponent<Text>().text = "Statistiques :\n" +
                "PV : " + gc.GetComponent<HeroesStats>().swordsmanPV + "/" + (gc.GetComponent<HeroesStats>().swordsmanMaxPV + gc.GetComponent<HeroesStats>().swordsmanBonusMaxPV) +" (" +
                gc.GetComponent<HeroesStats>().swordsmanMaxPV + " + " + gc.GetComponent<HeroesStats>().swordsmanBonusMaxPV + ")" + "\n" +
                "Mana : " + (gc.GetComponent<HeroesStats>().swordsmanMaxMana + gc.GetComponent<HeroesStats>().swordsmanBonusMaxMana) +
                " (" + gc.GetComponent<HeroesStats>().swordsmanMaxMana + " + " + gc.GetComponent<HeroesStats>().swordsmanBonusMaxMana + ")" + "\n" +
                "Force : " + (gc.GetComponent<HeroesStats>().swordsmanStrength + gc.GetComponent<HeroesStats>().swordsmanBonusStrength).ToString() +
                " (" + gc.GetComponent<HeroesStats>().swordsmanStrength + " + " + gc.GetComponent<HeroesStats>().swordsmanBonusStrength + ")" + "\n" +
                "Magie : " + (gc.GetComponent<HeroesStats>().swordsmanMagicPower + gc.GetComponent<HeroesStats>().swordsmanBonusMagicPower).ToString() +
                " (" + gc.GetComponent<HeroesStats>().swordsmanMagicPower + " + " + gc.GetComponent<HeroesStats>().swordsmanBonusMagicPower + ")" + "\n" +
                "Armure : " + (gc.GetComponent<HeroesStats>().swordsmanArmor + gc.GetComponent<HeroesStats>().swordsmanBonusArmor).ToString() +
                " (" + gc.GetComponent<HeroesStats>().swordsmanArmor + " + " + gc.GetComponent<HeroesStats>().swordsmanBonusArmor + ")" + "\n" +
                "\nRésistances : \n" +
                "Feu : " + gc.GetComponent<HeroesStats>().swordsmanFireResistance.ToString() +
                "\nEau : " + gc.GetComponent<HeroesStats>().swordsmanWaterResistance.ToString() +
                "\nFoudre : " + gc.GetComponent<HeroesStats>().swordsmanElecResistance.ToString();
        }
    }

    /// <summary>
    /// Copies the current hero's seven slot references from HeroesStats into stuffItems. Each
    /// if/else stores either the reference or null, so all seven entries are overwritten and
    /// nothing from the previous hero remains.
    /// </summary>
    private void UpdateStuffList()
    {
        if (tabHero == TabHeroes.Warrior)
        {
            if (gc.GetComponent<HeroesStats>().warriorCasque != null)
            {
                stuffItems[0] = gc.GetComponent<HeroesStats>().warriorCasque;
            }
            else
            {
                stuffItems[0] = null;
            }
            if (gc.GetComponent<HeroesStats>().warriorAmulette != null)
            {
                stuffItems[1] = gc.GetComponent<HeroesStats>().warriorAmulette;
            }
            else
            {
                stuffItems[1] = null;
            }
            if (gc.GetComponent<HeroesStats>().warriorPlastron != null)
            {
                stuffItems[2] = gc.GetComponent<HeroesStats>().warriorPlastron;
            }
            else
            {
                stuffItems[2] = null;
            }
            if (gc.GetComponent<HeroesStats>().warriorArme != null)
            {
                stuffItems[3] = gc.GetComponent<HeroesStats>().warriorArme;
            }
            else
            {
                stuffItems[3] = null;
            }
            if (gc.GetComponent<HeroesStats>().warriorSecondItem != null)
            {
                stuffItems[4] = gc.GetComponent<HeroesStats>().warriorSecondItem;
            }
            else
            {
                stuffItems[4] = null;
            }
            if (gc.GetComponent<HeroesStats>().warriorJambieres != null)
            {
                stuffItems[5] = gc.GetComponent<HeroesStats>().warriorJambieres;
            }
            else
            {
                stuffItems[5] = null;
            }
            if (gc.GetComponent<HeroesStats>().warriorBottes != null)
            {
                stuffItems[6] = gc.GetComponent<HeroesStats>().warriorBottes;
            }
            else
            {
                stuffItems[6] = null;
            }

        }
        else if (tabHero == TabHeroes.Elf)
        {
            // Same slot order as the Warrior branch, so a given cursor position shows the same
            // kind of item for every hero.
            if (gc.GetComponent<HeroesStats>().elfCasque != null)
            {
                stuffItems[0] = gc.GetComponent<HeroesStats>().elfCasque;
            }
            else
            {
                stuffItems[0] = null;
            }
            if (gc.GetComponent<HeroesStats>().elfAmulette != null)
            {
                stuffItems[1] = gc.GetComponent<HeroesStats>().elfAmulette;
            }
            else
            {
                stuffItems[1] = null;
            }
            if (gc.GetComponent<HeroesStats>().elfPlastron != null)
            {
                stuffItems[2] = gc.GetComponent<HeroesStats>().elfPlastron;
            }
            else
            {
                stuffItems[2] = null;
            }
            if (gc.GetComponent<HeroesStats>().elfArme != null)
            {
                stuffItems[3] = gc.GetComponent<HeroesStats>().elfArme;
            }
            else
            {
                stuffItems[3] = null;
            }
            if (gc.GetComponent<HeroesStats>().elfSecondItem != null)
            {
                stuffItems[4] = gc.GetComponent<HeroesStats>().elfSecondItem;
            }
            else
            {
                stuffItems[4] = null;
            }
            if (gc.GetComponent<HeroesStats>().elfJambieres != null)
            {
                stuffItems[5] = gc.GetComponent<HeroesStats>().elfJambieres;
            }
            else
            {
                stuffItems[5] = null;
            }
            if (gc.GetComponent<HeroesStats>().elfBottes != null)
            {
                stuffItems[6] = gc.GetComponent<HeroesStats>().elfBottes;
            }
            else
            {
                stuffItems[6] = null;
            }
        }
        else if (tabHero == TabHeroes.Swordsman)
        {
            // Same slot order again, for the swordsman fields.
            if (gc.GetComponent<HeroesStats>().swordsmanCasque != null)
            {
                stuffItems[0] = gc.GetComponent<HeroesStats>().swordsmanCasque;
            }
            else
            {
                stuffItems[0] = null;
            }
            if (gc.GetComponent<HeroesStats>().swordsmanAmulette != null)
            {
                stuffItems[1] = gc.GetComponent<HeroesStats>().swordsmanAmulette;
            }
            else
            {
                stuffItems[1] = null;
            }
            if (gc.GetComponent<HeroesStats>().swordsmanPlastron != null)
            {
                stuffItems[2] = gc.GetComponent<HeroesStats>().swordsmanPlastron;
            }
            else
            {
                stuffItems[2] = null;
            }
            if (gc.GetComponent<HeroesStats>().swordsmanArme != null)
            {
                stuffItems[3] = gc.GetComponent<HeroesStats>().swordsmanArme;
            }
            else
            {
                stuffItems[3] = null;
            }
            if (gc.GetComponent<HeroesStats>().swordsmanSecondItem != null)
            {
                stuffItems[4] = gc.GetComponent<HeroesStats>().swordsmanSecondItem;
            }
            else
            {
                stuffItems[4] = null;
            }
            if (gc.GetComponent<HeroesStats>().swordsmanJambieres != null)
            {
                stuffItems[5] = gc.GetComponent<HeroesStats>().swordsmanJambieres;
            }
            else
            {
                stuffItems[5] = null;
            }
            if (gc.GetComponent<HeroesStats>().swordsmanBottes != null)
            {
                stuffItems[6] = gc.GetComponent<HeroesStats>().swordsmanBottes;
            }
            else
            {
                stuffItems[6] = null;
            }
        }
    }

    /// <summary>
    /// Called by MenuInGame when this panel is opened. It resets the cursor and highlight, selects
    /// Warrior and rebuilds the stats and cache. The stats and the stuff list do not depend on each
    /// other, so their order here, opposite to the Tab path, has no effect.
    /// </summary>
    public void StartCursor()
    {
        arrow = 1;
        CheckArrows();
        tabHero = TabHeroes.Warrior;
        UpdateHeroesStats();
        UpdateStuffList();
    }



}
