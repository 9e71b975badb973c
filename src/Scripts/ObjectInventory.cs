/*
 * Holds one item's data as public fields with no behaviour of its own: an id, a name,
 * descriptions, stat values, a category, an equipment slot, a hero type and a list of SkillCraft
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectInventory : MonoBehaviour
{
    public enum Type
    {
        Object,
        Armor,
        Weapon,
        Craft
    }

    public enum StuffType
	{
		Casque,	
		Amulette,
		Plastron,
		Arme,
		SecondItem,
		Jambieres,
		Bottes
	}

    public enum HeroesType
    {
        Warrior,
        ELf,
        Swordsman
    }

    public int OBJid, armorValue, dmgValue, pvValue, foodValue, manaValue, strengthValue, magicPowerValue;

    public bool canInteract;

	public string OBJname, description;
    public string[] statsDescription;

    public Type OBJType = Type.Object;

    public StuffType OBJStuffType;

    public HeroesType heroType;

    public List<SkillCraft> craftingList = new List<SkillCraft>();
}
