/*
 * Plain data for the three heroes' skills: skill points, skill object lists, and four-entry arrays
 * for the warrior's skill objects and selections and for each hero's skill levels and unlock
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroesSkills : MonoBehaviour 
{
	public int WarriorPoints;
	public int ElfPoints;
	public int SwordsmanPoints;

	public List<GameObject> WarriorList = new List<GameObject>();
	public GameObject[] WarriorTab= new GameObject[4] ;
	public GameObject[] WarriorSkillsSelected= new GameObject[4] ;
	public List<GameObject> ElfList = new List<GameObject>();
	public List<GameObject> SwordsmanList = new List<GameObject>();

	public int[] WarriorSkillsLevel = new int[4];
	public bool[] WarriorSkillsUnlocked = new bool[4];
	public int[] ElfSkillsLevel = new int[4];
	public bool[] ElfSkillsUnlocked = new bool[4];
	public int[] SwordsmanSkillsLevel = new int[4];
	public bool[] SwordsmanSkillsUnlocked = new bool[4];
}
