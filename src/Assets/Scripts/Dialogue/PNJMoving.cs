/*
 * Walks an NPC along a scripted list of quarter-unit steps and animates it with directional sprite
 * sets. Each path entry is a direction code: 1 is +y, 2 is +x, 3 is -y and 4 is -x. FindPath turns
 * the current entry into a target newPos, Update moves toward it and advances cursorPath on
 * arrival, and SetOrientation cycles the walk sprites every animationTime seconds. If the player
 * stands on the next tile, the NPC stops, and with isDialogue set it starts this object's PNJ
 * conversation. walkOver becomes true when a non-looping path ends.
 */
using UnityEngine;

public class PNJMoving : MonoBehaviour
{
    /// <summary>
    /// Only codes 1 to 4 are handled by FindPath, Update and SetOrientation.
    /// </summary>
    public int[] path;

    public Sprite spriteGauche1;
    public Sprite spriteGauche2;
    public Sprite spriteGauche3;
    public Sprite spriteGauche4;
    public Sprite spriteGaucheIdle;

    public Sprite spriteDroite1;
    public Sprite spriteDroite2;
    public Sprite spriteDroite3;
    public Sprite spriteDroite4;
    public Sprite spriteDroiteIdle;

    public Sprite spriteHaut1;
    public Sprite spriteHaut2;
    public Sprite spriteHaut3;
    public Sprite spriteHaut4;
    public Sprite spriteHautIdle;

    public Sprite spriteBas1;
    public Sprite spriteBas2;
    public Sprite spriteBas3;
    public Sprite spriteBas4;
    public Sprite spriteBasIdle;

    /// <summary>
    /// When true, being blocked by the player mid-walk starts the PNJ dialogue on this object,
    /// marked as begun by the NPC.
    /// </summary>
    public bool isDialogue;
    public bool isBattle;

    /// <summary>
    /// At the end of path, true wraps cursorPath back to 0 and false stops the walk.
    /// </summary>
    public bool loop;
    public float speed;
    /// <summary>
    /// Target of the current step, 0.25 away from where the NPC stood when FindPath ran.
    /// </summary>
    public Vector3 newPos;
    /// <summary>
    /// Makes Start begin walking, and makes Update call FindPath again on every frame the NPC is
    /// idle, so a blocked NPC resumes once the player moves away. VillageEvents sets it at runtime
    /// to start the walk.
    /// </summary>
    public bool onStart;
    public bool walkOver;

    /// <summary>
    /// True while a step is in progress; Update moves and animates only then, and FindPath sets it
    /// again for each step.
    /// </summary>
    private bool isWalking;
    private GameObject gc;
    private bool backwards;


    /// <summary>
    /// Walk-cycle counter used by SetOrientation: it rises from 0 to 4, then falls back to 0 while
    /// backwards is true.
    /// </summary>
    private int countMovemement;
    private bool changedDirection;


    private float timer;
    private int cursorPath;
    /// <summary>
    /// Seconds between walk-sprite changes; Update swaps the sprite once timer exceeds this.
    /// </summary>
    private float animationTime = 0.07f;
    // Start is called before the first frame update
    void Start()
    {
        walkOver = false;
        gc = GameObject.Find("Game Control");
        if (onStart)
        {
            FindPath();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Retries an idle NPC each frame. After a non-looping path has ended, this only refreshes
        // the idle sprite, because cursorPath stays past the end.
        if (isWalking == false && onStart)
        {
            FindPath();
        }


        // timer keeps counting while the NPC is idle, so the first sprite change after a walk
        // starts can come on the very next frame.
        timer += Time.deltaTime;

        if (timer > animationTime && isWalking)
        {   
            timer = 0;
            SetOrientation();
        }

        if (isWalking == true)
        {
            // Horizontal step: arrival is tested on x alone. Vector3.MoveTowards returns the
            // target exactly once it is within reach, so the float equality does hold on arrival.
            if ((path[cursorPath] == 2) || (path[cursorPath] == 4))
            {
                if (transform.position.x == newPos.x)
                {
                    // Example with path {2, 2, 3} starting at (0, 0): the targets are (0.25, 0),
                    // then (0.5, 0), then (0.5, -0.25), each set by FindPath on arrival at the
                    // previous one.
                    cursorPath++;

                    if (cursorPath >= path.Length && loop)
                    {
                        cursorPath = 0;
                    }
                    else if (cursorPath >= path.Length && loop == false)
                    {
                        isWalking = false;
                    }

                    // Also runs just after a non-looping path ends; FindPath then sets walkOver
                    // and the idle sprite for the last step.
                    FindPath();
                }
                transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * speed);
                // Returning here means MoveTowards runs at most once per frame, even when FindPath
                // has just switched to a vertical step.
                return;
            }
        }
        // Vertical step, handled like the horizontal one but testing y.
        if (isWalking == true)
        {
            if ((path[cursorPath] == 1 || path[cursorPath] == 3))
            {
                if (transform.position.y == newPos.y)
                {
                    cursorPath++;

                    if (cursorPath >= path.Length && loop)
                    {
                        cursorPath = 0;
                    }
                    else if (cursorPath >= path.Length && loop == false)
                    {
                        isWalking = false;
                    }

                    FindPath();
                }
                transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * speed);
            }
        }
    }

    // if path = 1 -> move up for 0.25 and wait
    // if path = 2 -> move right for 0.25 and wait
    // if path = 3 -> move down for 0.25 and wait
    // if path = 4 -> move left for 0.25 and wait

    void FindPath()
    {
        // End of a non-looping path: the NPC takes the idle sprite of the final step. cursorPath -
        // 1 is the last entry, because Update stops incrementing once walking ends.
        if (cursorPath >= path.Length)
        {
            isWalking = false;
            walkOver = true;

            if (path[cursorPath - 1] == 1)
            {
                GetComponent<SpriteRenderer>().sprite = spriteHautIdle;
            }
            else if (path[cursorPath - 1] == 2)
            {
                GetComponent<SpriteRenderer>().sprite = spriteDroiteIdle;
            }
            else if (path[cursorPath - 1] == 3)
            {
                GetComponent<SpriteRenderer>().sprite = spriteBasIdle;
            }
            else if (path[cursorPath - 1] == 4)
            {
                GetComponent<SpriteRenderer>().sprite = spriteGaucheIdle;
            }
            return;
        }

        if (path[cursorPath] == 1)
        {
            newPos = transform.position;
            newPos.y += 0.25f;
            // Unity's Vector3 equality, which tolerates tiny float differences, checks whether the
            // player occupies the tile the NPC is about to enter.
            if (gc.GetComponent<GameControl>().playerObj.transform.position == newPos)
            {
                // Blocked: the target is moved back onto the NPC's own position, so Update's
                // MoveTowards keeps it in place.
                newPos.y -= 0.25f;
                // isWalking is still true only when the NPC was mid-walk, so the dialogue starts
                // once when blocked and not again on every idle retry from Update.
                if (isDialogue && isWalking == true)
                {
                    isWalking = false;
                    // Set before StartDialogue so that, on the repeat-line path, one Space press
                    // closes the box.
                    GetComponent<PNJ>().isBeganByPNJ = true;
                    GetComponent<PNJ>().StartDialogue();
                }
                isWalking = false;
            }
            else
            {
                isWalking = true;
            }
        }
        else if (path[cursorPath] == 2)
        {
            // Same blocking logic as the +y case, stepping +x; the -y and -x branches below follow
            // it as well.
            newPos = transform.position;
            newPos.x += 0.25f;
            if (gc.GetComponent<GameControl>().playerObj.transform.position == newPos)
            {
                newPos.x -= 0.25f;
                if (isDialogue && isWalking == true)
                {
                    isWalking = false;
                    GetComponent<PNJ>().isBeganByPNJ = true;
                    GetComponent<PNJ>().StartDialogue();
                }
                isWalking = false;
            }
            else
            {
                isWalking = true;
            }
        }
        else if (path[cursorPath] == 3)
        {
            newPos = transform.position;
            newPos.y -= 0.25f;
            if (gc.GetComponent<GameControl>().playerObj.transform.position == newPos)
            {
                newPos.y += 0.25f;
                if (isDialogue && isWalking == true)
                {
                    isWalking = false;
                    GetComponent<PNJ>().isBeganByPNJ = true;
                    GetComponent<PNJ>().StartDialogue();
                }
                isWalking = false;
            }
            else
            {
                isWalking = true;
            }
        }
        else if (path[cursorPath] == 4)
        {
            newPos = transform.position;
            newPos.x -= 0.25f;
            if (gc.GetComponent<GameControl>().playerObj.transform.position == newPos)
            {
                newPos.x += 0.25f;
                if (isDialogue && isWalking == true)
                {
                    isWalking = false;
                    GetComponent<PNJ>().isBeganByPNJ = true;
                    GetComponent<PNJ>().StartDialogue();
                }
                isWalking = false;
            }
            else
            {
                isWalking = true;
            }
        }
        // Shows the idle sprite facing the current step whenever the NPC is not walking, including
        // when it is blocked.
        if (isWalking == false)
        {
            if (path[cursorPath] == 1)
            {
                GetComponent<SpriteRenderer>().sprite = spriteHautIdle;
            }
            else if (path[cursorPath] == 2)
            {
                GetComponent<SpriteRenderer>().sprite = spriteDroiteIdle;
            }
            else if (path[cursorPath] == 3)
            {
                GetComponent<SpriteRenderer>().sprite = spriteBasIdle;
            }
            else if (path[cursorPath] == 4)
            {
                GetComponent<SpriteRenderer>().sprite = spriteGaucheIdle;
            }
        }
    }

    /// <summary>
    /// Ping-pong walk cycle: on successive calls the sprite index goes 1, 2, 3, 4, 4, 3, 2, 1, 1, 2
    /// and so on. When the counter reaches an end (4 while rising, 0 while falling), it flips
    /// backwards and recurses once to draw that frame, so each end frame appears twice. All four
    /// direction branches share the same counter.
    /// </summary>
    public void SetOrientation()
    {
        if (changedDirection)
        {
            changedDirection = false;
            countMovemement = 0;
            backwards = false;
        }

        // Only paints while walking; a code outside 1 to 4 leaves the sprite as it is.
        if ((path[cursorPath] == 1) && isWalking == true)
        {
            if (backwards == false)
            {
                if (countMovemement == 0)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteHaut1;

                }
                else if (countMovemement == 1)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteHaut2;
                }
                else if (countMovemement == 2)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteHaut3;
                }
                else if (countMovemement == 3)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteHaut4;
                }
                else if (countMovemement == 4)
                {
                    // The recursion goes at most one level deep: the backwards branch at count 4
                    // draws a frame and returns without recursing.
                    backwards = true;
                    SetOrientation();
                    return;
                }
                countMovemement++;
            }
            else if (backwards == true)
            {
                if (countMovemement == 4)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteHaut4;
                }
                else if (countMovemement == 3)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteHaut3;
                }
                else if (countMovemement == 2)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteHaut2;
                }
                else if (countMovemement == 1)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteHaut1;
                }
                else if (countMovemement == 0)
                {
                    backwards = false;
                    SetOrientation();
                    return;
                }
                countMovemement--;
            }
        }
        else if ((path[cursorPath] == 3) && isWalking == true)
        {
            if (backwards == false)
            {
                if (countMovemement == 0)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteBas1;

                }
                else if (countMovemement == 1)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteBas2;
                }
                else if (countMovemement == 2)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteBas3;
                }
                else if (countMovemement == 3)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteBas4;
                }
                else if (countMovemement == 4)
                {
                    backwards = true;
                    SetOrientation();
                    return;
                }
                countMovemement++;
            }
            else if (backwards == true)
            {
                if (countMovemement == 4)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteBas4;
                }
                else if (countMovemement == 3)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteBas3;
                }
                else if (countMovemement == 2)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteBas2;
                }
                else if (countMovemement == 1)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteBas1;
                }
                else if (countMovemement == 0)
                {
                    backwards = false;
                    SetOrientation();
                    return;
                }
                countMovemement--;
            }
        }
        else if ((path[cursorPath] == 4) && isWalking == true)
        {
            if (backwards == false)
            {
                if (countMovemement == 0)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteGauche1;

                }
                else if (countMovemement == 1)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteGauche2;
                }
                else if (countMovemement == 2)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteGauche3;
                }
                else if (countMovemement == 3)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteGauche4;
                }
                else if (countMovemement == 4)
                {
                    backwards = true;
                    SetOrientation();
                    return;
                }
                countMovemement++;
            }
            else if (backwards == true)
            {
                if (countMovemement == 4)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteGauche4;
                }
                else if (countMovemement == 3)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteGauche3;
                }
                else if (countMovemement == 2)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteGauche2;
                }
                else if (countMovemement == 1)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteGauche1;
                }
                else if (countMovemement == 0)
                {
                    backwards = false;
                    SetOrientation();
                    return;
                }
                countMovemement--;
            }
        }
        else if ((path[cursorPath] == 2) && isWalking == true)
        {
            if (backwards == false)
            {
                if (countMovemement == 0)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteDroite1;

                }
                else if (countMovemement == 1)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteDroite2;
                }
                else if (countMovemement == 2)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteDroite3;
                }
                else if (countMovemement == 3)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteDroite4;
                }
                else if (countMovemement == 4)
                {
                    backwards = true;
                    SetOrientation();
                    return;
                }
                countMovemement++;
            }
            else if (backwards == true)
            {
                if (countMovemement == 4)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteDroite4;
                }
                else if (countMovemement == 3)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteDroite3;
                }
                else if (countMovemement == 2)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteDroite2;
                }
                else if (countMovemement == 1)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteDroite1;
                }
                else if (countMovemement == 0)
                {
                    backwards = false;
                    SetOrientation();
                    return;
                }
                countMovemement--;
            }
        }
    }
}
