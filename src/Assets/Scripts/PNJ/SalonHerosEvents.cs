/*
 * Runs a one-time living-room event after the village events. It swaps maman for mamanSecond and
 * adds two items to the inventory, then shows a reward text in author mode once mamanSecond's
 * dialogue ends. Progress is read from and written to GameControl flags, so Start can restore the
 * swapped NPC when the event is already done.
 */
using UnityEngine;

public class SalonHerosEvents : MonoBehaviour
{

    public GameObject maman;
    public GameObject mamanSecond;
    public GameObject item;
    public GameObject amulette;

    public GameObject itemRewardText;

    private GameObject gc;
    private bool dialogueStarted;

    // Start is called before the first frame update
    void Start()
    {
        gc = GameObject.Find("Game Control");

        if (gc.GetComponent<GameControl>().salonHerosEventsOver)
        {
            maman.SetActive(false);
            mamanSecond.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // dialogueStarted stops a repeat within this instance, and salonHerosEventsOver stops it
        // whenever Start or Update later reads it.
        if (gc.GetComponent<GameControl>().villagesEventsOver && !dialogueStarted && !gc.GetComponent<GameControl>().salonHerosEventsOver)
        {
            dialogueStarted = true;
            maman.SetActive(false);
            mamanSecond.SetActive(true);
            gc.GetComponent<GameInventory>().inventoryList.Add(item);
            gc.GetComponent<GameInventory>().inventoryList.Add(amulette);
            gc.GetComponent<GameControl>().salonHerosEventsOver = true;
        }

        // Fires on every frame while dialogueTab[12] is still set; author mode makes
        // PNJ.SaySentence hide the portraits.
        if (mamanSecond.GetComponent<PNJ>().dialogueOver && gc.GetComponent<GameControl>().dialogueTab[12])
        {
            gc.GetComponent<GameControl>().isAuthorTalking = true;
            itemRewardText.SetActive(true);

        }

        if (itemRewardText.GetComponent<PNJ>().dialogueOver && (gc.GetComponent<GameControl>().isAuthorTalking))
        {
            gc.GetComponent<GameControl>().isAuthorTalking = false;
        }
    }
}
