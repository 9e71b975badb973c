/*
 * Runs the forge scene's scripted events, using progress flags kept on the Game Control object,
 * which persists across scene loads. Start skips whatever is already done. Update runs the first
 * sequence: after this NPC's dialogue, Tomek walks off while player input is locked. It opens the
 * exit once the warrior has both a weapon and a second item. While the second event is pending, it
 * runs a second walk, a dialogue and reward text, and adds two items to the inventory.
 */
using UnityEngine;

public class ForgeEvents : MonoBehaviour 
{
	public GameObject tomeksecondGO;
	public GameObject plastron;
	public GameObject item;
	public GameObject itemTextReward;
	private GameObject player;
	private GameObject tomek;
	private GameObject gc;
	private bool hasStartedTomek;
	private bool scriptOver;
	private bool stuffTaken;
	private bool secondTomek;
	private bool secondDialogueTomek;

	void Start()
	{
		tomek= GameObject.Find("Tomek");
		player = GameObject.Find("Player(Clone)");
		gc= GameObject.Find("Game Control");

		// On re-entry after the first event, the scene objects are removed and the exit is opened
		// directly, instead of replaying the sequence.
		if(gc.GetComponent<GameControl>().forgeEventsOver == true)
		{
			scriptOver = true;
			stuffTaken = true;
			Destroy(tomek.gameObject);
			Destroy(GameObject.Find("Hache").gameObject);
			Destroy(GameObject.Find("Epée").gameObject);
			Destroy(GameObject.Find("Bouclier").gameObject);
			player.GetComponent<IsObstacle>().pnjMoving.Clear();
			GameObject.Find ("Exit").GetComponent<Conditions>().areConditionsOK=true;
		}
		if(gc.GetComponent<GameControl>().forgeSecondEventsOver == true)
		{
			tomeksecondGO.GetComponent<PNJMoving>().onStart = false;
			tomeksecondGO.SetActive(true);
		}
	}
	void Update()
	{
		if(scriptOver==false)	
		{
			// hasStartedTomek makes this block run once. Input stays locked until Tomek's walk
			// reports walkOver.
			if(GetComponent<PNJ>().dialogueOver==true && hasStartedTomek==false)
			{
				Destroy(GameObject.Find("Hache").gameObject);
				tomek.GetComponent<PNJMoving>().onStart=true;
				player.GetComponent<Movements>().canMove=false;
				player.GetComponent<IsObstacle>().canInteract=false;
				gc.GetComponent<GameControl>().canInteract=false;
				hasStartedTomek=true;
			}			
			if(tomek.GetComponent<PNJMoving>().walkOver == true)
			{
				Destroy(tomek.gameObject);
				player.GetComponent<Movements>().canMove=true;
				player.GetComponent<IsObstacle>().canInteract=true;
				gc.GetComponent<GameControl>().canInteract=true;
				player.GetComponent<IsObstacle>().pnjMoving.Clear();
				scriptOver=true;
			}
		}
				
		// stuffTaken makes this run once. Both warrior slots must be non-null, so equipping only
		// one item leaves the exit closed.
		if(stuffTaken == false && gc.GetComponent<HeroesStats>().warriorArme != null && gc.GetComponent<HeroesStats>().warriorSecondItem != null)
		{
			GameObject.Find ("Exit").GetComponent<Conditions>().areConditionsOK=true;
			stuffTaken = true;
			gc.GetComponent<GameControl>().forgeEventsOver = true;
		}

		if(gc.GetComponent<GameControl>().forgeEventsOver==true)
		{
			player.GetComponent<IsObstacle>().pnjMoving.Clear();
		}
		
		if(gc.GetComponent<GameControl>().forgeSecondEventsOver == false)
		{
			// This starts while dialogueTab[7] is still false. secondTomek limits it to a single
			// start.
			if(gc.GetComponent<GameControl>().dialogueTab[7] ==false && secondTomek == false )
			{
				player.GetComponent<Movements>().canMove=false;
				player.GetComponent<IsObstacle>().canInteract=false;
				gc.GetComponent<GameControl>().canInteract=false;
				secondTomek = true;
				tomeksecondGO.SetActive(true);
			}
			
			// secondDialogueTomek stops the dialogue from restarting and the two items from being
			// added again on later frames.
			if(tomeksecondGO.GetComponent<PNJMoving>().walkOver == true && secondDialogueTomek == false)
			{
				secondDialogueTomek = true;
				tomeksecondGO.GetComponent<PNJ>().StartDialogue();
				gc.GetComponent<GameInventory>().inventoryList.Add(plastron);
				gc.GetComponent<GameInventory>().inventoryList.Add(item);
			}
			
			if(tomeksecondGO.GetComponent<PNJ>().dialogueOver== true)
			{
				gc.GetComponent<GameControl>().isAuthorTalking= true;
				itemTextReward.SetActive(true);
			}
			
			// forgeSecondEventsOver is set only after the reward text's own dialogue ends, and
			// that ends this whole block.
			if(itemTextReward.GetComponent<PNJ>().dialogueOver== true)
			{
				gc.GetComponent<GameControl>().isAuthorTalking= false;
				gc.GetComponent<GameControl>().forgeSecondEventsOver=true;
			}
		}
	}
}
