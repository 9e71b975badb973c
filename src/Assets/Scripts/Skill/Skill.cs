/*
 * Holds a skill's name, description arrays, level limits, mana cost and id; it has no behaviour.
 */
using UnityEngine;

public class Skill : MonoBehaviour
{
    public string skillName;
    public string[] descriptionEffect;
    public string[] descriptionNextLevel;
    public int levelNeeded;
    public int manaCost;
    public int levelMax;
    public int id;

    public bool isFromCraft;
}
