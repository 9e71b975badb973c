/*
 * Drives a dialogue box on the shared canvas. It has a one-time multi-line conversation keyed by
 * idDialogue in GameControl.dialogueTab, and a single repeat line for later visits. StartDialogue,
 * or Start when isPlayedOnStart is set, opens it, and Update advances it on each Space press.
 * CloseSentence hides the box, gives movement and interaction back to the player and raises
 * dialogueOver, which event scripts poll. A true dialogueTab entry means that dialogue has not
 * played yet, and it is cleared as soon as it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class PNJ : MonoBehaviour
{
    private GameObject gc;
    private GameObject player;

    public string[] Sentence;
    public string sentenceSecond;
    public Sprite[] Sprite;
    public Sprite spritePNJSecond;
    public string[] namesTab;
    public string namePNJSecond;

    /// <summary>
    /// Parallel to Sentence, Sprite and namesTab: entry i chooses whether line i uses the NPC
    /// portrait and name (true) or the player's. Each of these arrays needs at least
    /// Sentence.Length entries.
    /// </summary>
    public bool[] isPNJTalking;

    public bool isPlayedOnStart;

    public int idDialogue;

    public bool isBeganByPNJ;

    private bool isRunning;
    private bool isRunningSecond;

    public bool dialogueOver;

    private GameObject dialogue;
    private GameObject namePlayer;
    private GameObject namePNJ;
    private GameObject text;
    private GameObject imagePlayer;
    private GameObject imagePNJ;

    private int countSentence;
    /// <summary>
    /// Frame in which StartDialogue opened the conversation, so the Space press that opened it does
    /// not also skip the first line.
    /// </summary>
    private int frameStarted;


    void Start()
    {
        gc = GameObject.Find("Game Control");
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Canvas");

        // If several objects carry the Canvas tag, the references from the last one found are
        // kept; the Player loop below works the same way.
        foreach (var go in gos)
        {
            dialogue = go.GetComponent<CanvasScript>().dialogue;
            namePlayer = go.GetComponent<CanvasScript>().namePlayer;
            namePNJ = go.GetComponent<CanvasScript>().namePNJ;
            text = go.GetComponent<CanvasScript>().text;
            imagePlayer = go.GetComponent<CanvasScript>().imagePlayer;
            imagePNJ = go.GetComponent<CanvasScript>().imagePNJ;

        }

        gos = GameObject.FindGameObjectsWithTag("Player");
        foreach (var go in gos)
        {
            player = go.gameObject;
        }

        // Plays the first line as soon as the scene starts, but only while this dialogue is
        // unplayed; clearing the flag sends any later StartDialogue to the repeat line.
        if (isPlayedOnStart && gc.GetComponent<GameControl>().dialogueTab[idDialogue])
        {
            SaySentence();
            isRunning = true;
            isPlayedOnStart = false;

            gc.GetComponent<GameControl>().dialogueTab[idDialogue] = false;
            gc.GetComponent<GameControl>().canInteract = false;

        }

    }


    public void StartDialogue()
    {
        dialogueOver = false;

        if (gc.GetComponent<GameControl>().dialogueTab[idDialogue])
        {
            gc.GetComponent<GameControl>().dialogueTab[idDialogue] = false;
            isRunning = true;
            frameStarted = Time.frameCount;
            gc.GetComponent<GameControl>().canInteract = false;
            player.GetComponent<IsObstacle>().canInteract = false;
            player.GetComponent<Movements>().canMove = false;

            SaySentence();
        }
        else
        {
            isRunningSecond = true;
            SaySentenceSecond();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && isRunning == true && frameStarted != Time.frameCount)
        {
            SaySentence();
        }
        else if (Input.GetKeyDown(KeyCode.Space) && isRunningSecond == true)
        {
            // For the repeat line, one Space press closes it if the NPC began the talk (PNJMoving
            // sets isBeganByPNJ); otherwise the first press only sets the flag and the second one
            // closes it.
            if (isBeganByPNJ)
            {
                CloseSentence();
            }
            else if (isBeganByPNJ == false)
            {
                isBeganByPNJ = true;
            }


        }
    }

    void SaySentenceSecond()
    {
        gc.GetComponent<GameControl>().canInteract = false;
        player.GetComponent<IsObstacle>().canInteract = false;
        player.GetComponent<Movements>().canMove = false;

        text.GetComponent<Text>().text = sentenceSecond;
        dialogue.SetActive(true);
        imagePNJ.SetActive(true);
        imagePNJ.GetComponent<Image>().sprite = spritePNJSecond;
        namePNJ.GetComponent<Text>().text = namePNJSecond;
        imagePlayer.SetActive(false);





    }

    void SaySentence()
    {

        dialogue.SetActive(true);

        if (countSentence == Sentence.Length)
        {
            isRunning = false;
            CloseSentence();
        }
        else
        {
            player.GetComponent<Movements>().canMove = false;
            text.GetComponent<Text>().text = Sentence[countSentence];

            if (isPNJTalking[countSentence])
            {
                imagePlayer.SetActive(false);
                imagePNJ.SetActive(true);
                imagePNJ.GetComponent<Image>().sprite = Sprite[countSentence];
                namePNJ.GetComponent<Text>().text = namesTab[countSentence];
            }
            else
            {
                imagePlayer.SetActive(true);
                imagePNJ.SetActive(false);
                imagePlayer.GetComponent<Image>().sprite = Sprite[countSentence];
                namePlayer.GetComponent<Text>().text = namesTab[countSentence];
            }

            // Author narration hides both portraits but keeps the text and the name just set.
            if (gc.GetComponent<GameControl>().isAuthorTalking)
            {
                imagePlayer.SetActive(false);
                imagePNJ.SetActive(false);
            }
            countSentence++;
        }

    }

    /// <summary>
    /// Toggle driven by isBeganByPNJ: the first call opens sentenceSecond with no portraits, and
    /// the next call closes it and frees the player. Unlike CloseSentence, it leaves
    /// IsObstacle.canInteract and dialogueOver untouched.
    /// </summary>
    public void SaySentenceUnique()
    {
        if (isBeganByPNJ == false)
        {
            gc.GetComponent<GameControl>().canInteract = false;
            player.GetComponent<Movements>().canMove = false;
            text.GetComponent<Text>().text = sentenceSecond;
            dialogue.SetActive(true);
            imagePNJ.SetActive(false);
            imagePlayer.SetActive(false);
            isBeganByPNJ = true;
        }
        else
        {
            player.GetComponent<Movements>().canMove = true;
            gc.GetComponent<GameControl>().canInteract = true;
            isBeganByPNJ = false;
            dialogue.SetActive(false);
        }
    }
    void CloseSentence()
    {
        dialogueOver = true;
        player.GetComponent<Movements>().canMove = true;
        player.GetComponent<IsObstacle>().canInteract = true;
        gc.GetComponent<GameControl>().canInteract = true;

        isBeganByPNJ = false;
        // Resetting the index makes the main conversation start from its first line if it is shown
        // again.
        countSentence = 0;
        isRunningSecond = false;

        dialogue.SetActive(false);
    }
}
