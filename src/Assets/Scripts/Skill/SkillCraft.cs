/*
 * Data-only: a crafted skill's name, description, sprite, ids and crafting ids.
 */
using UnityEngine;

public class SkillCraft : MonoBehaviour
{
    public string SkillName;
    public string description;
    public int[] craftingID = new int[3];
    public Sprite sprite;
    public int id;
    public int whichHero;
}
