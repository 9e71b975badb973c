using UnityEngine;

public class Quit : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Application.Quit does nothing when running inside the Unity Editor.
        if (Input.GetKeyDown("escape"))
        {
            Application.Quit();
        }
    }
    
}
