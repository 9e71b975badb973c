/*
 * Holds one enemy's stats; Battle reads them from the Bestiary entry and takes hpCurr and rageCurr
 * as starting values.
 */
using UnityEngine;

public class Enemy : MonoBehaviour 
{
	public int hpMax;
	public int rageMax;
	public int attack;
	public int magic;
	public int armor;
	public string enemyName;
	public HeroesStats.MagicResistance fire;
	public HeroesStats.MagicResistance water;
	public HeroesStats.MagicResistance thunder;

	public int id;

	public int hpCurr;
	public int rageCurr;
}
