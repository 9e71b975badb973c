/*
 * On start, passes the BadPos positions to the IsObstacle component of each object tagged Player.
 */
using UnityEngine;

public class OutPos : MonoBehaviour
{
    public Vector3[] BadPos;

    void Start()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach(GameObject player in players)
        {
            player.GetComponent<IsObstacle>().LoadPos(BadPos);
        }
    }
}
