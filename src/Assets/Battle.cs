/*
 * Runs a turn-based fight between the warrior Chrom and one enemy, drawn as UI panels. StartFight
 * loads stats from the game-control object's components and switches the music. After one second,
 * LoadStartBattleText lets the player act. Update reads arrow, Space and Escape keys to move
 * between the main menu, the skill list and target choice, tracked in cursorType. A confirmed
 * target queues Chrom's action, which Update applies once while a one-second sprite animation
 * plays. WaitForEnemyAnimation then runs the enemy's reply, checks for defeat and opens the next
 * turn, while a kill starts EndBattle, which records the win and restores the music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Battle : MonoBehaviour 
{
	/// <summary>
	/// Menu states stored in cursorType: Action is the attack/skill menu, Skill is the skill list,
	/// and EnemyAttack is target choice.
	/// </summary>
	public enum ActionType {Action, EnemyAttack, EnemySkill, AllyObject, AllySkill, Objects, Skill}
	/// <summary>
	/// Chrom's chosen command, kept across menu steps so Escape knows where to return and the apply
	/// block knows which action to run.
	/// </summary>
	public enum ActionMemory {AttackUsed, SkillUsed, None}
	/// <summary>
	/// Set when Chrom's target is confirmed and read by DoChromSkillPourfendre to pick the enemy
	/// object.
	/// </summary>
	public enum Target {Chrom, Nynor, Robin, Enemy1, Enemy2, Enemy3, None}

	/// <summary>
	/// Carries the GameControl, HeroesStats, HeroesSkills, Bestiary and AudioSource components; all
	/// persistent stats are read and written through it.
	/// </summary>
	public GameObject gc;
	/// <summary>
	/// Index into GameControl.BattleTab, which EndBattle clears on victory.
	/// </summary>
	private int idBattle;

	/// <summary>
	/// Found by name in StartFight; its AudioSource may be stopped there, and its StartMusic
	/// restores the field music after the fight.
	/// </summary>
	private GameObject cameraGC;
	public AudioClip battleClip;
	public AudioClip victoryClip;

	// Panel général du combat
	public GameObject panelBattle;
	public GameObject battleText;
	public GameObject cursorOnAttack;
	public GameObject cursorOnSkill;
	public GameObject infoEnemyName;
	public GameObject infoEnemyArmor;
	public GameObject infoEnemyWater;
	public GameObject infoEnemyThunder;
	public GameObject infoEnemyFire;
	public GameObject infoHeroName;
	public GameObject infoHeroAttack;
	public GameObject infoHeroLevel;
	public GameObject infoHeroMagic;
	public GameObject infoHeroArmor;
	public GameObject nameSkill1;
	public GameObject nameSkill2;
	public GameObject nameSkill3;
	public GameObject nameSkill4;
	public GameObject selectionSkill1;
	public GameObject selectionSkill2;
	public GameObject selectionSkill3;
	public GameObject selectionSkill4;

	// Swordsman
	public GameObject panelSwordsman;
	public GameObject spriteSwordsman;

	// Elf
	public GameObject panelElf;
	public GameObject spriteElf;

	// Warrior
	public GameObject panelWarrior;
	public GameObject spriteWarrior;
	public Sprite spriteWarriorIdle;
	public Sprite spriteWarrior1;
	public Sprite spriteWarrior2;
	public Sprite spriteWarrior3;
	public Sprite spriteWarrior4;
	public GameObject cursorChrom;
	public GameObject damageToChrom;

	public GameObject hpTextWarrior;
	private int hpWarrior;
	private int hpMaxWarrior;
	public GameObject manaTextWarrior;
	/// <summary>
	/// Working copy of Chrom's mana, checked against skill cost and written back to
	/// HeroesStats.warriorMana after each skill.
	/// </summary>
	private int manaWarrior;
	private int manaMaxWarrior;

	// Ennemi 1
	public GameObject panelEnemy1;
	public GameObject spriteEnemy1;
	public GameObject damageToEnemy1;
	/// <summary>
	/// Cleared on the killing blow so that DoEnemy1Attack does nothing afterwards.
	/// </summary>
	private bool isEnemy1Alive = true;
	public GameObject cursorEnemy1;
	public GameObject nameEnemy1;
	public GameObject hpTextEnemy1;
	private int hpEnemy1;
	private int hpMaxEnemy1;
	public GameObject rageTextEnemy1;
	/// <summary>
	/// Rises by one after each enemy reply; once it reaches rageMaxEnemy1 the next enemy hit is
	/// tripled and rage drops to 0.
	/// </summary>
	private int rageEnemy1;
	private int rageMaxEnemy1;
	private int idEnemy1;
	/// <summary>
	/// Entry of Bestiary.OBJtab at idEnemy1; its Enemy component supplies name, armor, attack and
	/// resistances.
	/// </summary>
	private GameObject enemy1GO;

	// Ennemi 2
	public GameObject panelEnemy2;
	public GameObject spriteEnemy2;

	// Ennemi 3
	public GameObject panelEnemy3;
	public GameObject spriteEnemy3;

	// Variables de déroulement de combat
	private int turn;
	private int enemiesNumber;
	private int alliesNumber;
	private ActionType cursorType;
	/// <summary>
	/// Main menu row: 1 is Attack, 2 is Skill.
	/// </summary>
	private int cursorAction = 1;
	/// <summary>
	/// Enemy index under the target cursor; only 1 is handled.
	/// </summary>
	private int cursorOnEnemy = 1;
	/// <summary>
	/// Which ally is choosing; 1 selects the warrior branches.
	/// </summary>
	private int cursorActionAlly = 1;
	/// <summary>
	/// One-based slot in the skill list; 1 reads WarriorSkillsSelected[0].
	/// </summary>
	private int cursorSelectionSkill = 1;
	private int idSkillChromSelected;
	/// <summary>
	/// Gates arrows and Space, but not Escape; it is off at fight start and after a target is
	/// confirmed, and turned on again by LoadStartBattleText and WaitForEnemyAnimation.
	/// </summary>
	private bool canInteract;

	// Variables d'actions des alliés. Utilisé par chaque allié pour mettre en mémoire son action à réaliser après le tour
	private int actionsMemory;

	// Warrior Chrom
	private bool chromActionDone;
	private ActionMemory memoryActionChrom = ActionMemory.None;
	private Target targetChrom = Target.None;

	/// <summary>
	/// While set, the block at the end of Update runs each frame to apply Chrom's action and
	/// animate it.
	/// </summary>
	private bool applyActionsMemory;
	/// <summary>
	/// Seconds into Chrom's attack animation, from 0 up to 1.
	/// </summary>
	private float timerChrom;


	/// <summary>
	/// The else-if chain handles at most one key per frame. The apply block after it runs whatever
	/// the input, so a target confirmed this frame starts acting in the same frame.
	/// </summary>
	private void Update()
	{
		// Up moves the main menu cursor from Skill (2) back to Attack (1); other states ignore it.
		if(Input.GetKeyDown(KeyCode.UpArrow) && canInteract)
		{
			// Sélection en cours, value 1
			if ((cursorType == ActionType.Action) && (cursorAction == 2))
			{
				cursorOnSkill.SetActive(false);
				cursorOnAttack.SetActive(true);
				cursorAction = 1;
			}
		}
		else if(Input.GetKeyDown(KeyCode.DownArrow) && canInteract)
		{
			// Sélection en cours, value 2
			if ((cursorType == ActionType.Action) && (cursorAction == 1))
			{
				cursorOnSkill.SetActive(true);
				cursorOnAttack.SetActive(false);
				cursorAction = 2;
			}
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow) && canInteract){}
		else if (Input.GetKeyDown(KeyCode.LeftArrow) && canInteract){}
		else if (Input.GetKeyDown("escape"))
		{
			// From target choice, Escape goes back to the main menu if Chrom picked Attack,
			// otherwise back to the skill list.
			if (cursorType == ActionType.EnemyAttack)
			{
				if (memoryActionChrom == ActionMemory.AttackUsed)
				{
					cursorType = ActionType.Action;
					battleText.GetComponent<Text>().text = "Tour " + turn + "\nChoisir une action pour Chrom.";
					cursorEnemy1.SetActive(false);
					memoryActionChrom = ActionMemory.None;
					SetInfoEnemy();
					cursorChrom.SetActive(true);
				}
				else
				{
					// memoryActionChrom stays SkillUsed here, so confirming a target again still
					// applies the skill.
					cursorType = ActionType.Skill;
					battleText.GetComponent<Text>().text = "Tour " + turn + "\nChoisir une action pour Chrom.";
					cursorEnemy1.SetActive(false);
					cursorChrom.SetActive(true);
				}
			}
			else if (cursorType == ActionType.Skill)
			{
				cursorType = ActionType.Action;
				// SetInfoHero hides the skill list and shows the hero stat panel again.
				SetInfoHero();
			}
		}
		else if (Input.GetKeyDown(KeyCode.Space) && canInteract)
		{
			// Attack
			if(cursorType == ActionType.Action)
			{
				// Attack opens target choice on enemy 1 and shows that enemy's info panel.
				if(cursorAction == 1)
				{
					cursorType = ActionType.EnemyAttack;
					cursorEnemy1.SetActive(true);
					cursorOnEnemy = 1;
					memoryActionChrom = ActionMemory.AttackUsed;
					SetInfoEnemy();
					battleText.GetComponent<Text>().text = "Choisir une cible.";
					cursorChrom.SetActive(false);
				}

				// menu skill /objet / magie
				if (cursorAction == 2)
				{
					cursorType = ActionType.Skill;
					memoryActionChrom = ActionMemory.SkillUsed;
					cursorSelectionSkill = 1;
					CheckSelectionSkills();

				}
			}
			// choix target
			else if (cursorType == ActionType.EnemyAttack)
			{
				// attack
				if ((cursorActionAlly == 1) && (memoryActionChrom == ActionMemory.AttackUsed) && (cursorOnEnemy == 1))
				{
					canInteract = false;
					actionsMemory += 1;
					targetChrom = Target.Enemy1;
					if (actionsMemory == alliesNumber)
						applyActionsMemory = true;
				}
				// skill offensif
				else if ((cursorActionAlly == 1) && (memoryActionChrom == ActionMemory.SkillUsed) && (cursorOnEnemy == 1))
				{
					canInteract = false;
					actionsMemory += 1;
					targetChrom = Target.Enemy1;
					if (actionsMemory == alliesNumber)
						applyActionsMemory = true;
				}

			}
			// choix du skill
			else if ((cursorType == ActionType.Skill) && (cursorActionAlly == 1))
			{
				// The selection is one-based, so slot 1 reads index 0 of WarriorSkillsSelected.
				idSkillChromSelected = gc.GetComponent<HeroesSkills>().WarriorSkillsSelected[cursorSelectionSkill - 1].GetComponent<Skill>().id;

				// Pourfendre
				if (idSkillChromSelected == 0 && manaWarrior >= gc.GetComponent<HeroesSkills>().WarriorTab[0].GetComponent<Skill>().manaCost)
				{
					cursorType = ActionType.EnemyAttack;
					cursorEnemy1.SetActive(true);
					cursorOnEnemy = 1;
					memoryActionChrom = ActionMemory.SkillUsed;
					SetInfoEnemy();
					battleText.GetComponent<Text>().text = "Choisir une cible.";
					cursorChrom.SetActive(false);
				}
				else if (idSkillChromSelected == 0)
					battleText.GetComponent<Text>().text = "Pas assez de PM.";
			}
		}
		// Runs each frame while the flag is set: it applies the action once, plays about a second
		// of animation, then hands the turn to the enemy.
		if (applyActionsMemory)
		{
			cursorEnemy1.SetActive(false);
			if (alliesNumber == 1)
			{
				// WARRIOR CHROM
				// actions à réaliser pendant l'animation de l'ennemi. attention l'enfant démon est toujours derrière, il doit attendre
				if((!chromActionDone) && (memoryActionChrom == ActionMemory.AttackUsed))
				{
					DoChromAttack();
					chromActionDone = true;
				}
				else if((!chromActionDone) && (memoryActionChrom == ActionMemory.SkillUsed))
				{
					if(idSkillChromSelected == 0)
						DoChromSkillPourfendre();
					chromActionDone = true;
				}
				// Frames change every 0.1 s over 0.4 s, then frame 1 holds until 1 s. For example,
				// timerChrom 0.25 shows spriteWarrior3.
				if(timerChrom < 1.0f)
				{
					timerChrom += Time.deltaTime;
					if ((timerChrom >= 0.0f)&&(timerChrom < 0.1f))
						spriteWarrior.GetComponent<Image>().sprite = spriteWarrior1;
					else if ((timerChrom >= 0.1f)&&(timerChrom < 0.2f))
						spriteWarrior.GetComponent<Image>().sprite = spriteWarrior2;
					else if ((timerChrom >= 0.2f)&&(timerChrom < 0.3f))
						spriteWarrior.GetComponent<Image>().sprite = spriteWarrior3;
					else if ((timerChrom >= 0.3f)&&(timerChrom < 0.4f))
						spriteWarrior.GetComponent<Image>().sprite = spriteWarrior4;
					else
						spriteWarrior.GetComponent<Image>().sprite = spriteWarrior1;
				}
				// quand toutes les actions mémoire sont réalisé
				else
				{
					// After one second the per-action state is reset, bringing actionsMemory back
					// to 0 with a single ally.
					chromActionDone = false;
					actionsMemory -= 1;
					timerChrom = 0.0f;
					memoryActionChrom = ActionMemory.None;
					spriteWarrior.GetComponent<Image>().sprite = spriteWarriorIdle;
					
					if(alliesNumber == 1)
					{
						// on désactive la boucle d'action mémoire et attend la fin de l'anim de l'ennemi
						applyActionsMemory = false;
						// The state returns to the main menu, but input stays locked until
						// WaitForEnemyAnimation finishes.
						cursorType = ActionType.Action;
						StartCoroutine(WaitForEnemyAnimation());

					}
				}
			}
		}
	}

	/// <summary>
	/// Swaps the hero stat panel for the skill list. Only slot 1's highlight and name are set, and
	/// the name comes from WarriorSkillsSelected[0].
	/// </summary>
	private void CheckSelectionSkills()
	{
		infoHeroName.SetActive(false);
		infoHeroAttack.SetActive(false);
		infoHeroArmor.SetActive(false);
		infoHeroMagic.SetActive(false);
		infoHeroLevel.SetActive(false);
		
		// Le cadre de sélection 1 est sélectionné
		if(cursorSelectionSkill == 1)
		{
			selectionSkill1.SetActive(true);
			selectionSkill2.SetActive(false);
			selectionSkill3.SetActive(false);
			selectionSkill4.SetActive(false);
		}

		nameSkill1.SetActive(true);
		
		// W A R R I O R
		if(cursorActionAlly == 1)
		{
			nameSkill1.GetComponent<Text>().text = gc.GetComponent<HeroesSkills>().WarriorSkillsSelected[0].GetComponent<Skill>().skillName;
		}
	}

	/// <summary>
	/// ids are indices into Bestiary.OBJtab and id is the battle index. Input stays off until
	/// LoadStartBattleText fires one second later.
	/// </summary>
	public void StartFight(List<int> ids, int id)
	{
		idBattle = id;
		canInteract = false;

		// The game-control music is stopped in every case; the camera's AudioSource is stopped
		// only when GameControl.clip is null.
		gc.GetComponent<AudioSource>().Stop();
		cameraGC = GameObject.Find("Main Camera");
		if(gc.GetComponent<GameControl>().clip != null)
		{
			gc.GetComponent<AudioSource>().Stop();
		}
		else
		{
			cameraGC.GetComponent<AudioSource>().Stop();
		}
		
		GetComponent<AudioSource>().clip = battleClip;
		GetComponent<AudioSource>().Play();

		cursorAction = 1;
		cursorOnAttack.SetActive(true);
		cursorOnSkill.SetActive(false);
		cursorOnEnemy = 1;
		actionsMemory = 0;
		cursorType = ActionType.Action;
		battleText.GetComponent<Text>().text = "Le combat commence !";

		// The coroutine reads turn only after its one-second wait, so turn being set on the next
		// line still makes the prompt show turn 1.
		StartCoroutine(LoadStartBattleText());
		turn = 1;

		// Enemies
		enemiesNumber = ids.Count;
		// Only the single-enemy case is set up; the foreach copies the one id in the list.
		if(enemiesNumber == 1)
		{
			foreach(int idEnemy in ids)
			{
				idEnemy1 = idEnemy;
			}
			isEnemy1Alive = true;
			enemy1GO = gc.GetComponent<Bestiary>().OBJtab[idEnemy1];
			// SetInfoEnemy needs enemy1GO and cursorOnEnemy, so it must follow both assignments.
			SetInfoEnemy();
			SetInfoHero();

			nameEnemy1.GetComponent<Text>().text = enemy1GO.GetComponent<Enemy>().enemyName;
			hpMaxEnemy1 = enemy1GO.GetComponent<Enemy>().hpMax;
			// Starting HP and rage come from the Enemy component's current values; later damage
			// changes only the local hpEnemy1.
			hpEnemy1 = enemy1GO.GetComponent<Enemy>().hpCurr;
			hpTextEnemy1.GetComponent<Text>().text = "PV : " + hpEnemy1 + " / " + hpMaxEnemy1;
			rageEnemy1 = enemy1GO.GetComponent<Enemy>().rageCurr;
			rageMaxEnemy1 = enemy1GO.GetComponent<Enemy>().rageMax;
			rageTextEnemy1.GetComponent<Text>().text = "Rage : " + rageEnemy1 + " / " + rageMaxEnemy1;

			spriteEnemy1.SetActive(true);
			panelEnemy1.SetActive(true);
			spriteEnemy2.SetActive(false);
			panelEnemy2.SetActive(false);
			spriteEnemy3.SetActive(false);
			panelEnemy3.SetActive(false);
		}

		// Allies
		alliesNumber = gc.GetComponent<GameControl>().alliesNumber;
		if(alliesNumber == 1)
		{
			cursorActionAlly = 1;

			spriteWarrior.SetActive(true);
			panelWarrior.SetActive(true);
			spriteElf.SetActive(false);
			panelElf.SetActive(false);
			spriteSwordsman.SetActive(false);
			panelSwordsman.SetActive(false);

			hpWarrior = gc.GetComponent<HeroesStats>().warriorPV;
			// Displayed max HP includes the equipment bonus; DoEnemy1Attack uses the same sum.
			hpMaxWarrior = gc.GetComponent<HeroesStats>().warriorMaxPV + gc.GetComponent<HeroesStats>().warriorBonusMaxPV;
			hpTextWarrior.GetComponent<Text>().text = "PV : " + hpWarrior + " / " + hpMaxWarrior;
			manaWarrior = gc.GetComponent<HeroesStats>().warriorMana;
			manaMaxWarrior = gc.GetComponent<HeroesStats>().warriorMaxMana;
			manaTextWarrior.GetComponent<Text>().text = "PM : " + manaWarrior + " / " + manaMaxWarrior;
		}
	}

	/// <summary>
	/// Hides the skill list and fills Chrom's stats. Attack is strength plus bonus plus the
	/// weapon's dmgValue when a weapon is equipped; for example 10 + 2 + 5 shows 17.
	/// </summary>
	private void SetInfoHero()
	{
		selectionSkill1.SetActive(false);
		selectionSkill2.SetActive(false);
		selectionSkill3.SetActive(false);
		selectionSkill4.SetActive(false);
		nameSkill1.SetActive(false);

		infoHeroName.SetActive(true);
		infoHeroArmor.SetActive(true);
		infoHeroAttack.SetActive(true);
		infoHeroLevel.SetActive(true);
		infoHeroMagic.SetActive(true);

		// W A R R I O R
		if(cursorActionAlly == 1)
		{
			infoHeroName.GetComponent<Text>().text = "Chrom";
			infoHeroArmor.GetComponent<Text>().text = "Armure : " + (gc.GetComponent<HeroesStats>().warriorArmor + gc.GetComponent<HeroesStats>().warriorBonusArmor);
			if(gc.GetComponent<HeroesStats>().warriorArme != null)
				infoHeroAttack.GetComponent<Text>().text = "Attaque : " + (gc.GetComponent<HeroesStats>().warriorStrength + gc.GetComponent<HeroesStats>().warriorBonusStrength + gc.GetComponent<HeroesStats>().warriorArme.GetComponent<ObjectInventory>().dmgValue);
			else
				infoHeroAttack.GetComponent<Text>().text = "Attaque : " + (gc.GetComponent<HeroesStats>().warriorStrength + gc.GetComponent<HeroesStats>().warriorBonusStrength);
			infoHeroLevel.GetComponent<Text>().text = "Niveau : " + gc.GetComponent<HeroesStats>().warriorLevel;
			infoHeroMagic.GetComponent<Text>().text = "Magie : " + (gc.GetComponent<HeroesStats>().warriorMagicPower + gc.GetComponent<HeroesStats>().warriorBonusMagicPower);
		}

	}

	/// <summary>
	/// Fills the enemy panel for cursorOnEnemy 1. Each element maps Faible, Neutre or Resistant to
	/// a label, and any other value leaves the previous text.
	/// </summary>
	private void SetInfoEnemy()
	{
		if(cursorOnEnemy == 1)
		{
			infoEnemyName.GetComponent<Text>().text = enemy1GO.GetComponent<Enemy>().enemyName;
			infoEnemyArmor.GetComponent<Text>().text = "Armure : " + enemy1GO.GetComponent<Enemy>().armor;
			if(enemy1GO.GetComponent<Enemy>().water == HeroesStats.MagicResistance.Faible)
				infoEnemyWater.GetComponent<Text>().text = "Eau : Faible";
			else if (enemy1GO.GetComponent<Enemy>().water == HeroesStats.MagicResistance.Neutre)
				infoEnemyWater.GetComponent<Text>().text = "Eau : Neutre";
			else if (enemy1GO.GetComponent<Enemy>().water == HeroesStats.MagicResistance.Resistant)
				infoEnemyWater.GetComponent<Text>().text = "Eau : Rés.";
			if(enemy1GO.GetComponent<Enemy>().thunder == HeroesStats.MagicResistance.Faible)
				infoEnemyThunder.GetComponent<Text>().text = "Foudre : Faible";
			else if(enemy1GO.GetComponent<Enemy>().thunder == HeroesStats.MagicResistance.Neutre)
				infoEnemyThunder.GetComponent<Text>().text = "Foudre : Neutre";
			else if(enemy1GO.GetComponent<Enemy>().thunder == HeroesStats.MagicResistance.Resistant)
				infoEnemyThunder.GetComponent<Text>().text = "Foudre : Rés.";
			if(enemy1GO.GetComponent<Enemy>().fire == HeroesStats.MagicResistance.Faible)
				infoEnemyFire.GetComponent<Text>().text = "Feu : Faible";
			else if(enemy1GO.GetComponent<Enemy>().fire == HeroesStats.MagicResistance.Neutre)
				infoEnemyFire.GetComponent<Text>().text = "Feu : Neutre";
			else if(enemy1GO.GetComponent<Enemy>().fire == HeroesStats.MagicResistance.Resistant)
				infoEnemyFire.GetComponent<Text>().text = "Feu : Rés.";
		}
	}

	// W A R R I O R (CHROM)
	private void DoChromSkillPourfendre()
	{
		GameObject enemy = null;
		if(targetChrom == Target.Enemy1)
			enemy = enemy1GO;
		
		
		int dmg = 0;
		if(gc.GetComponent<HeroesStats>().warriorArme != null)
			dmg = gc.GetComponent<HeroesStats>().warriorStrength + gc.GetComponent<HeroesStats>().warriorBonusStrength + gc.GetComponent<HeroesStats>().warriorArme.GetComponent<ObjectInventory>().dmgValue - enemy.GetComponent<Enemy>().armor;
		else
			dmg = gc.GetComponent<HeroesStats>().warriorStrength + gc.GetComponent<HeroesStats>().warriorBonusStrength - enemy.GetComponent<Enemy>().armor;
		
		// Bonus skill
		if(gc.GetComponent<HeroesSkills>().WarriorSkillsLevel[0] == 1)
			dmg += 5;
		else if(gc.GetComponent<HeroesSkills>().WarriorSkillsLevel[0] == 2)
			dmg += 7;
		
		// Damage is floored at zero; the popup and red HP text appear only for positive damage,
		// and the coroutines undo them after one second.
		if(dmg < 0)
			dmg = 0;
		if(dmg > 0)
		{
			StartCoroutine(ChangeColorText(hpTextEnemy1));
			hpTextEnemy1.GetComponent<Text>().color = Color.red;
			damageToEnemy1.GetComponent<Text>().text = dmg.ToString();
			damageToEnemy1.SetActive(true);
			StartCoroutine(SetUnactiveDamage(damageToEnemy1));
		}
		
		hpEnemy1 -= dmg;
		
		// A killing blow clamps HP to 0, marks the enemy dead and starts EndBattle.
		if(hpEnemy1 <= 0)
		{
			hpEnemy1 = 0;
			isEnemy1Alive = false;
			battleText.GetComponent<Text>().text = "Le combat est gagné !";
			StartCoroutine(EndBattle());
		}
		else
		{
			battleText.GetComponent<Text>().text = "Chrom utilise Assaut sur " + enemy.GetComponent<Enemy>().enemyName + " et lui inflige " + dmg + " points de dommages !";
		}
		hpTextEnemy1.GetComponent<Text>().text = "PV : " + hpEnemy1 + " / " + hpMaxEnemy1;
		
		// Mana is spent after the hit and written back to HeroesStats so it carries over after the
		// fight.
		manaWarrior -= gc.GetComponent<HeroesSkills>().WarriorTab[0].GetComponent<Skill>().manaCost;
		gc.GetComponent<HeroesStats>().warriorMana = manaWarrior;
		manaTextWarrior.GetComponent<Text>().text = "PM : " + manaWarrior + " / " + manaMaxWarrior;
		
	}

	/// <summary>
	/// Same formula as the skill without the skill bonus, and the target comes from cursorOnEnemy.
	/// For example, strength 10 with no weapon against armor 12 gives −2, floored to 0, with no
	/// popup.
	/// </summary>
	private void DoChromAttack()
	{
		// id 1 c'est enemy1.
		GameObject enemy = null;
		if(cursorOnEnemy == 1)
			enemy = enemy1GO;

		int dmg = 0;
		if(gc.GetComponent<HeroesStats>().warriorArme != null)
			dmg = gc.GetComponent<HeroesStats>().warriorStrength + gc.GetComponent<HeroesStats>().warriorBonusStrength + gc.GetComponent<HeroesStats>().warriorArme.GetComponent<ObjectInventory>().dmgValue - enemy.GetComponent<Enemy>().armor;
		else
			dmg = gc.GetComponent<HeroesStats>().warriorStrength + gc.GetComponent<HeroesStats>().warriorBonusStrength - enemy.GetComponent<Enemy>().armor;
		
		if(dmg < 0)
			dmg = 0;
		if(dmg > 0)
		{
			StartCoroutine(ChangeColorText(hpTextEnemy1));
			hpTextEnemy1.GetComponent<Text>().color = Color.red;
			damageToEnemy1.GetComponent<Text>().text = dmg.ToString();
			damageToEnemy1.SetActive(true);
			StartCoroutine(SetUnactiveDamage(damageToEnemy1));
		}
		
		hpEnemy1 -= dmg;
		
		if(hpEnemy1 <= 0)
		{
			hpEnemy1 = 0;
			isEnemy1Alive = false;
			battleText.GetComponent<Text>().text = "Le combat est gagné !";
			StartCoroutine(EndBattle());
		}
		else
		{
			battleText.GetComponent<Text>().text = "Chrom attaque " + enemy.GetComponent<Enemy>().enemyName + " et lui inflige " + dmg + " points de dommages !";
		}
		hpTextEnemy1.GetComponent<Text>().text = "PV : " + hpEnemy1 + " / " + hpMaxEnemy1;
	}

	/// <summary>
	/// Damage is enemy attack minus Chrom's armor and bonus armor. At full rage it is tripled
	/// before the zero floor and rage resets; for example 9 − 5 = 4 becomes 12. HP is written
	/// straight to HeroesStats.warriorPV, clamped at 0.
	/// </summary>
	private void DoEnemy1Attack()
	{
		if((alliesNumber == 1)&& (isEnemy1Alive))
		{
			int dmg = enemy1GO.GetComponent<Enemy>().attack - gc.GetComponent<HeroesStats>().warriorArmor - gc.GetComponent<HeroesStats>().warriorBonusArmor;
			if(rageEnemy1 >= rageMaxEnemy1)
			{
				dmg *= 3;
				rageEnemy1 = 0;
			}
			if(dmg < 0)
				dmg = 0;
			if(dmg > 0)
			{
				StartCoroutine(ChangeColorText(hpTextWarrior));
				hpTextWarrior.GetComponent<Text>().color = Color.red;
				damageToChrom.GetComponent<Text>().text = dmg.ToString();
				damageToChrom.SetActive(true);
				StartCoroutine(SetUnactiveDamage(damageToChrom));
			}
			gc.GetComponent<HeroesStats>().warriorPV -= dmg;
			if(gc.GetComponent<HeroesStats>().warriorPV < 0)
				gc.GetComponent<HeroesStats>().warriorPV = 0;
			battleText.GetComponent<Text>().text = enemy1GO.GetComponent<Enemy>().enemyName + " attaque Chrom et lui inflige " + dmg + " points de dommages !";
			hpTextWarrior.GetComponent<Text>().text = "PV : " + gc.GetComponent<HeroesStats>().warriorPV + " / " + (gc.GetComponent<HeroesStats>().warriorMaxPV + gc.GetComponent<HeroesStats>().warriorBonusMaxPV);
		}
	}

	/// <summary>
	/// Waits one second, runs the enemy hit, waits again, then checks HeroesStats.warriorPV for
	/// defeat. Rage rises after the hit, so reaching the maximum here triples the next turn's hit.
	/// </summary>
	private IEnumerator WaitForEnemyAnimation()
	{
		yield return new WaitForSeconds(1.0f);
		DoEnemy1Attack();

		yield return new WaitForSeconds(1.0f);
		// On defeat, the battle music stops, the field music returns after two seconds, and
		// GameControl ends the battle without opening another turn.
		if(gc.GetComponent<HeroesStats>().warriorPV == 0)
		{
			battleText.GetComponent<Text>().text = "Le combat est perdu !";
			GetComponent<AudioSource>().Stop();
			yield return new WaitForSeconds(2.0f);
			cameraGC.GetComponent<StartMusic>().GoBacktoMusic();
			gc.GetComponent<GameControl>().EndBattle();
			yield break;
		}
		turn++;
		rageEnemy1++;
		rageTextEnemy1.GetComponent<Text>().text = "Rage : " + rageEnemy1 + " / " + rageMaxEnemy1;
		if(alliesNumber == 1)
		{
			battleText.GetComponent<Text>().text = "Tour " + turn + "\nChoisir une action pour Chrom.";
		}
		
		canInteract = true;
		cursorChrom.SetActive(true);
		SetInfoHero();
	}

	/// <summary>
	/// Shows the first turn prompt and enables input one second after StartFight.
	/// </summary>
	private IEnumerator LoadStartBattleText()
	{
		yield return new WaitForSeconds(1.0f);
		battleText.GetComponent<Text>().text = "Tour " + turn + "\nChoisir une action pour Chrom.";
		cursorChrom.SetActive(true);
		canInteract = true;
	}

	/// <summary>
	/// Restores the HP text to black one second after a hit turned it red.
	/// </summary>
	private IEnumerator ChangeColorText(GameObject go)
	{
		yield return new WaitForSeconds(1.0f);
		go.GetComponent<Text>().color = Color.black;
	}
	/// <summary>
	/// Hides a damage popup one second after it was shown.
	/// </summary>
	private IEnumerator SetUnactiveDamage(GameObject go)
	{
		yield return new WaitForSeconds(1.0f);
		go.SetActive(false);
	}

	// CONCLUSION

	private IEnumerator EndBattle()
	{
		gc.GetComponent<GameControl>().BattleTab[idBattle] = false;
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().clip = victoryClip;
		GetComponent<AudioSource>().Play();

		yield return new WaitForSeconds(1.2f);
		GetComponent<AudioSource>().Stop();
		yield return new WaitForSeconds(0.8f);

		cameraGC.GetComponent<StartMusic>().GoBacktoMusic();

		panelEnemy1.SetActive(false);
		spriteEnemy1.SetActive(false);

		gc.GetComponent<GameControl>().EndBattle();
		panelBattle.SetActive(false);
		gc.GetComponent<AudioSource>().Play();
	}
}
