/*
 * Sets the scene's background music on the shared AudioSource of the Game Control object.
 */
using UnityEngine;

public class StartMusic : MonoBehaviour
{
    private GameObject gc;
    public AudioClip clip;
    public bool applyMusic;

    // Start is called before the first frame update
    void Start()
    {
        MusicStart();
    }

    public void MusicStart()
    {
        gc = GameObject.Find("Game Control");

        // A track that is already playing is left running, even if it differs from clip.
        if (gc.GetComponent<AudioSource>().isPlaying == false && applyMusic == true)
        {
            gc.GetComponent<GameControl>().clip = clip;
            gc.GetComponent<AudioSource>().clip = clip;
            gc.GetComponent<AudioSource>().Play();
        }
        else if (applyMusic == false)
        {
            gc.GetComponent<AudioSource>().Stop();
            gc.GetComponent<GameControl>().clip = null;
        }
    }

    /// <summary>
    /// Unlike MusicStart, this restarts clip from the beginning even when something is playing; it
    /// looks up gc itself, so it does not depend on Start having run.
    /// </summary>
    public void GoBacktoMusic()
    {
        gc = GameObject.Find("Game Control");
        if (applyMusic == true)
        {
            gc.GetComponent<GameControl>().clip = clip;
            gc.GetComponent<AudioSource>().clip = clip;
            gc.GetComponent<AudioSource>().Play();
        }
        else if (applyMusic == false)
        {
            gc.GetComponent<AudioSource>().Stop();
            gc.GetComponent<GameControl>().clip = null;
        }
    }
}
