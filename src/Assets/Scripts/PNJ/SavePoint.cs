/*
 * Tells the GameControl on every GameController-tagged object to save; with none found, nothing
 * happens.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour
{
    public void LandSaveGame()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("GameController");
        foreach (var go in gos)
        {
            go.GetComponent<GameControl>().SaveGame();
        }

    }
}
