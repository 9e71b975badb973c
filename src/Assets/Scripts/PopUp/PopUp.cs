/*
 * Fades this object and fadeObject linearly from opaque to clear over 3 seconds, then deactivates
 * itself; at 1.5 s the alpha is 0.5. StartTimer restarts the fade.
 */
using UnityEngine;

public class PopUp : MonoBehaviour
{

    private float timer;
    public GameObject fadeObject;

    public void StartTimer()
    {
        timer = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (fadeObject != gameObject)
        {
            gameObject.GetComponent<CanvasRenderer>().SetAlpha(1f - timer / 3f);
        }

        fadeObject.GetComponent<CanvasRenderer>().SetAlpha(1f - timer / 3f);

        if (timer > 3f)
        {
            gameObject.SetActive(false);
        }
    }
}
