/*
 * Plain data for the three heroes, with one field per hero for each stat: level, current and
 * maximum health and mana, strength, magic power, armor, per-element resistance, and an equipment
 * slot set. Base values sit beside separate Bonus fields. ForgeEvents reads the warrior's weapon
 * and second-item slots to decide when the forge exit opens.
 */
using UnityEngine;

public class HeroesStats : MonoBehaviour
{
	/// <summary>
	/// Names the three heroes whose fields follow.
	/// </summary>
	public enum HeroesType {Warrior , ELf , Swordsman };

	/// <summary>
	/// Three-step scale used by the nine resistance fields below, one for each hero and each of
	/// Fire, Water and Elec.
	/// </summary>
	public enum MagicResistance {Faible , Neutre , Resistant };

	public int warriorLevel;		
	public int elfLevel;		
	public int swordsmanLevel;
	
	public int warriorPV;						
	public int elfPV;							
	public int swordsmanPV;

	public int warriorMaxPV;
	public int elfMaxPV;
	public int swordsmanMaxPV;

	/// <summary>
	/// Bonus values are stored apart from the base stats; nothing in this class adds them together.
	/// </summary>
	public int warriorBonusMaxPV;
	public int elfBonusMaxPV;
	public int swordsmanBonusMaxPV;
	
	public int warriorMana;						
	public int elfMana;							
	public int swordsmanMana;

	public int warriorMaxMana;	
	public int elfMaxMana;	
	public int swordsmanMaxMana;
	
	public int warriorBonusMaxMana;
	public int elfBonusMaxMana;
	public int swordsmanBonusMaxMana;

	public int warriorStrength;	
	public int elfStrength;		
	public int swordsmanStrength;

	public int warriorBonusStrength;		
	public int elfBonusStrength;		
	public int swordsmanBonusStrength;
	
	public int warriorMagicPower;				
	public int elfMagicPower;					
	public int swordsmanMagicPower;

	public int warriorBonusMagicPower;		
	public int elfBonusMagicPower;		
	public int swordsmanBonusMagicPower;	
	
	public int warriorArmor;					
	public int elfArmor;						
	public int swordsmanArmor;

	public int warriorBonusArmor;		
	public int elfBonusArmor;		
	public int swordsmanBonusArmor;

	public MagicResistance warriorFireResistance;
	public MagicResistance warriorWaterResistance;
	public MagicResistance warriorElecResistance;	
	public MagicResistance elfFireResistance;
	public MagicResistance elfWaterResistance;
	public MagicResistance elfElecResistance;	
	public MagicResistance swordsmanFireResistance;
	public MagicResistance swordsmanWaterResistance;
	public MagicResistance swordsmanElecResistance;

	/// <summary>
	/// Each slot holds an item object, and an empty slot is null. ForgeEvents tests for null to
	/// tell whether the warrior has equipped items.
	/// </summary>
	public GameObject warriorCasque;
	public GameObject elfCasque;
	public GameObject swordsmanCasque;
	public GameObject warriorAmulette;
	public GameObject elfAmulette;
	public GameObject swordsmanAmulette;
	public GameObject warriorPlastron;
	public GameObject elfPlastron;
	public GameObject swordsmanPlastron;
	public GameObject warriorArme;
	public GameObject elfArme;
	public GameObject swordsmanArme;
	public GameObject warriorSecondItem;
	public GameObject elfSecondItem;
	public GameObject swordsmanSecondItem;
	public GameObject warriorJambieres;
	public GameObject elfJambieres;
	public GameObject swordsmanJambieres;
	public GameObject warriorBottes;
	public GameObject elfBottes;
	public GameObject swordsmanBottes;
}
