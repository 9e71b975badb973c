/*
 * Holds global game state on an object kept across scene loads: UI panels, the player prefab and
 * its spawned instance, dialogue and battle flags, and story flags that scene scripts read. Update
 * toggles the in-game menu on Escape. StartBattle and EndBattle lock and unlock input around the
 * battle panel. NewGame and LoadGame read positions through PlayerPrefs and both end in SpawnHero,
 * which replaces the player, loads the scene and re-points the cameras.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameControl : MonoBehaviour 
{
	public GameObject panelMenu;
	public GameObject panelBattle;
	public GameObject panelFade;
	public GameObject player;
	public GameObject playerObj;
	/// <summary>
	/// Indexed by scene scripts; ForgeEvents reads entry 7.
	/// </summary>
	public bool[] dialogueTab;
	public bool[] BattleTab;
	public bool canInteract;	
	public AudioClip clip;
	public bool isAuthorTalking;

	private Vector3 pos = new Vector3(0.5f,0.5f,0.0f);
	private Quaternion rot = new Quaternion(0.0f,0.0f,0.0f,0.0f);
	private GameObject obj;
	private GameObject[] gos;
	
	private float PosPlayerSaveX;
	private float PosPlayerSaveY;
	private string SceneSave;
	private int OriPlayerSave;
	
	public int alliesNumber;
	public bool forgeEventsOver;
	public bool forgeSecondEventsOver;
	public bool villagesEventsOver;
	public bool salonHerosEventsOver;
	public bool pathAfterVillageOkForSalonHeros;

	void Awake()
	{	
		DontDestroyOnLoad(this);
	}

	void Update () 
	{
		// Escape works in three steps. When the menu is closed and the scene is not SceneIntro or
		// Scene2, it opens the menu. When the menu is open with no child open, it closes the menu
		// and restores input. Otherwise it closes the open child.
		if(Input.GetKeyDown("escape")&&canInteract)
		{
			if(panelMenu.GetComponent<MenuInGame>().isOpen == false && Application.loadedLevelName!="SceneIntro" && Application.loadedLevelName!="Scene2")
			{
				panelMenu.SetActive(true);
				panelMenu.GetComponent<MenuInGame>().StartMenu();
			}
			else if(panelMenu.GetComponent<MenuInGame>().isOpen == true && panelMenu.GetComponent<MenuInGame>().isChildOpen==false)
			{
				panelMenu.GetComponent<MenuInGame>().isOpen=false;
				playerObj.GetComponent<Movements>().canMove=true;
				panelMenu.SetActive(false);
				playerObj.GetComponent<IsObstacle>().canInteract=true;
			}
			else
			{
				panelMenu.GetComponent<MenuInGame>().CloseChild();
			}
		}
	}
	
	public void StartBattle(List<int> ids,int idbattle)
	{
		// Both flags are cleared below, so a second call during a battle does nothing until
		// EndBattle restores them.
		if(canInteract&&playerObj.GetComponent<Movements>().canMove)
		{
			playerObj.GetComponent<Movements>().canMove=false;
			canInteract=false;
			panelBattle.SetActive(true);
			panelBattle.GetComponent<Battle>().StartFight(ids,idbattle);
		}
	}
	
	public void EndBattle()
	{
		playerObj.GetComponent<Movements>().canMove=true;
		playerObj.GetComponent<IsObstacle>().canInteract=true;		
		canInteract=true;
		panelBattle.SetActive(false);
	}

	public void NewGame()
	{
		// The starting values are written before they are read back, so a new game replaces any
		// saved values: scene ChambreHeros at (-1, -0.5), orientation 1.
		PlayerPrefs.SetFloat("PosPlayerSaveX",-1.0f);
		PlayerPrefs.SetFloat("PosPlayerSaveY",-0.5f);
		PlayerPrefs.SetString("SceneSave", "ChambreHeros");
		PlayerPrefs.SetInt("OriPlayerSave",1);

		PosPlayerSaveX = PlayerPrefs.GetFloat("PosPlayerSaveX", -1.0f);
		PosPlayerSaveY = PlayerPrefs.GetFloat("PosPlayerSaveY", -0.5f);
		SceneSave = PlayerPrefs.GetString("SceneSave", "ChambreHeros");
		OriPlayerSave = PlayerPrefs.GetInt("OriPlayerSave", 1);

		pos = new Vector3(PosPlayerSaveX, PosPlayerSaveY, 0.0f);
		
		SpawnHero(pos, OriPlayerSave, SceneSave);
	}

	public void LoadGame()
	{
		PosPlayerSaveX = PlayerPrefs.GetFloat("PosPlayerSaveX", -1.0f);
		PosPlayerSaveY = PlayerPrefs.GetFloat("PosPlayerSaveY", -0.5f);
		SceneSave = PlayerPrefs.GetString("SceneSave","ChambreHeros");
		OriPlayerSave = PlayerPrefs.GetInt("OriPlayerSave", 1);

		pos = new Vector3(PosPlayerSaveX, PosPlayerSaveY, 0.0f);
		
		SpawnHero(pos, OriPlayerSave, SceneSave);
	}

	public void SaveGame()
	{
		// obj is the instance from the last SpawnHero call. Only its position is read live; the
		// scene and orientation saved are the ones passed to that call.
		PosPlayerSaveX = obj.transform.position.x;
		PosPlayerSaveY = obj.transform.position.y;

		PlayerPrefs.SetFloat("PosPlayerSaveX",PosPlayerSaveX);
		PlayerPrefs.SetFloat("PosPlayerSaveY",PosPlayerSaveY);
		PlayerPrefs.SetString("SceneSave", SceneSave);
		PlayerPrefs.SetInt("OriPlayerSave",OriPlayerSave);
		PlayerPrefs.Save();
	}

	public void SpawnHero(Vector3 newPos, int newOrientation, string Scene)
	{
		PosPlayerSaveX = newPos.x;
		PosPlayerSaveY = newPos.y;
		OriPlayerSave = newOrientation;
		SceneSave = Scene;

		// Removes every existing Player-tagged object so the instance created below is the only
		// player.
		gos = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject go in gos)
		{
			Destroy(go.gameObject);
		}

		Application.LoadLevel(Scene);

		obj = (GameObject)Instantiate(player,newPos,rot);
		obj.GetComponent<Movements>().SetOrientationDoor(newOrientation);	
		playerObj=obj;
		playerObj.GetComponent<IsObstacle>().canInteract=true;

		// Each MainCamera must have a CameraMove, which is told to look up the new player.
		gos = GameObject.FindGameObjectsWithTag("MainCamera");
		foreach (GameObject go in gos)
		{
			go.GetComponent<CameraMove>().FindPlayer();
		}
	}	
}
