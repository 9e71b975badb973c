/*
 * Runs the village storyline as a chain of stages checked each frame, each guarded by a local bool
 * so it fires once. The chain is this object's PNJ dialogue, a battle, a second dialogue, then a
 * fade and scene change that also set villagesEventsOver. Later stages run even after that flag is
 * set: they hand out a villager item and a reward text based on dialogueTab flags, and finally
 * unlock three doors.
 */
using UnityEngine;

public class VillageEvents : MonoBehaviour
{
    private GameObject gc;

    public GameObject sanglier;
    public GameObject tomek;
    public GameObject ancien;
    public GameObject villageois;
    public GameObject villageoisItem;
    public GameObject villageoisItemReward;

    public GameObject itemLootVillageois;
    public GameObject battle;
    public GameObject Exit;
    public GameObject secondDialogue;
    public GameObject door;

    public GameObject doorPath1;
    public GameObject doorPath2;
    public GameObject doorPath3;

    bool firstDialogueOver;
    bool startedBattle;
    bool secondDialogueOver;
    bool villageoisOver;

    // Start is called before the first frame update
    void Start()
    {
        gc = GameObject.Find("Game Control");

    }

    // Update is called once per frame
    void Update()
    {

        if (gc.GetComponent<GameControl>().villagesEventsOver == false)
        {
            // Begins once dialogueTab[3] has been consumed, meaning that dialogue has already been
            // started.
            if (gc.GetComponent<GameControl>().dialogueTab[3] == false && firstDialogueOver == false)
            {
                sanglier.SetActive(true);
                tomek.SetActive(true);
                villageois.SetActive(true);
                GetComponent<PNJ>().StartDialogue();
                firstDialogueOver = true;
            }

            // dialogueOver comes from PNJ.CloseSentence; sanglier is destroyed as the battle
            // starts.
            if (GetComponent<PNJ>().dialogueOver && startedBattle == false)
            {
                startedBattle = true;
                battle.GetComponent<BeginBattle>().StartBattle();
                Destroy(sanglier.gameObject);
            }

            // Waits for BattleTab[0] to read false after the battle has been started, then sets
            // villageois walking through PNJMoving.onStart.
            if (startedBattle && secondDialogueOver == false && gc.GetComponent<GameControl>().BattleTab[0] == false)
            {
                ancien.SetActive(true);
                villageois.GetComponent<PNJMoving>().onStart = true;
                secondDialogue.GetComponent<PNJ>().StartDialogue();
                secondDialogueOver = true;
            }

            if (secondDialogueOver && secondDialogue.GetComponent<PNJ>().dialogueOver && gc.GetComponent<GameControl>().villagesEventsOver == false)
            {
                // Set first, so the outer villagesEventsOver check stops this stage from the next
                // frame on.
                gc.GetComponent<GameControl>().villagesEventsOver = true;
                gc.GetComponent<GameControl>().panelFade.SetActive(true);
                gc.GetComponent<GameControl>().panelFade.GetComponent<FadeDoor>().StartTimer();
                door.GetComponent<Door>().SendNextScene();
            }
        }

        // Needs dialogueTab[6] consumed while dialogueTab[7] is still unplayed; villageoisOver
        // keeps the item from being added twice within this instance.
        if (gc.GetComponent<GameControl>().dialogueTab[6] == false && villageoisOver == false && gc.GetComponent<GameControl>().dialogueTab[7] == true)
        {
            villageoisOver = true;
            villageoisItem.SetActive(true);
            gc.GetComponent<GameInventory>().inventoryList.Add(itemLootVillageois);
        }

        if (villageoisItem.GetComponent<PNJ>().dialogueOver && gc.GetComponent<GameControl>().dialogueTab[11])
        {
            gc.GetComponent<GameControl>().isAuthorTalking = true;
            villageoisItemReward.SetActive(true);
        }

        if (villageoisItemReward.GetComponent<PNJ>().dialogueOver && (gc.GetComponent<GameControl>().isAuthorTalking))
        {
            // Ends author mode and opens the route flag that the door stage below waits for.
            gc.GetComponent<GameControl>().isAuthorTalking = false;
            gc.GetComponent<GameControl>().pathAfterVillageOkForSalonHeros = true;
        }

        // The doorPath1 check makes the unlock run once; all three doors are set together.
        if (gc.GetComponent<GameControl>().pathAfterVillageOkForSalonHeros && gc.GetComponent<GameControl>().forgeSecondEventsOver && doorPath1.GetComponent<Conditions>().areConditionsOK == false)
        {
            doorPath1.GetComponent<Conditions>().areConditionsOK = true;
            doorPath2.GetComponent<Conditions>().areConditionsOK = true;
            doorPath3.GetComponent<Conditions>().areConditionsOK = true;
        }


    }
}
