/*
 * Loot on interaction: the first StartLoot call opens this object's single PNJ line, and the
 * second closes it, adds item to the inventory and destroys this object.
 */
using UnityEngine;

public class WeaponLoot : MonoBehaviour
{
    public GameObject item;
    private GameObject gc;
    private bool dialogue;

    // Start is called before the first frame update
    void Start()
    {
        gc = GameObject.Find("Game Control");
    }

    public void StartLoot()
    {
        GetComponent<PNJ>().SaySentenceUnique();
        if (dialogue)
        {
            LootItem();
        }
        dialogue = true;
    }


    void LootItem()
    {
        gc.GetComponent<GameInventory>().inventoryList.Add(item);
        Destroy(gameObject);
    }
}
