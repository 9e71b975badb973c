/*
 * Moves a sprite character one 0.25-unit step at a time on arrow-key input and animates it with a
 * separate set of sprites for each direction. Each frame, Update first advances any step in
 * progress, then reads input only while no step is running, then shows the idle sprite once the
 * step is over. A step starts only if the IsObstacle component accepts the target, and on arrival
 * ExitMap.IsExit receives the position reached. Update and SetOrientation share the walking flags,
 * movingTo, the timer and the frame counter, so SetOrientation depends on movingTo and
 * changedDirection being set for the current step before it runs.
 */
using UnityEngine;

public class Movements : MonoBehaviour {

	/// <summary>
	/// Facing and step direction. Update binds Haut to the up arrow (+y), Bas to the down arrow
	/// (−y), Gauche to the left arrow (−x) and Droite to the right arrow (+x).
	/// </summary>
	public enum MovementType
	{
		Haut,
		Gauche,
		Droite,
		Bas
	};

    /// <summary>
    /// There are four idle sprites and four walk frames per direction. SetOrientation plays frames
    /// 1 to 4 and then back down, and SetOrientationDoor shows frame 1.
    /// </summary>
    public Sprite spriteIdleHaut, spriteIdleBas, spriteIdleGauche, spriteIdleDroite,
        spriteGauche1, spriteGauche2, spriteGauche3, spriteGauche4, spriteDroite1, spriteDroite2, spriteDroite3,
        spriteDroite4, spriteHaut1, spriteHaut2, spriteHaut3, spriteHaut4, spriteBas1, spriteBas2, spriteBas3, spriteBas4;

    /// <summary>
    /// isWalking stays true for the length of one step, and the branch that starts the step also
    /// sets either isWalkingHorizontal or isWalkingVertical. changedDirection asks SetOrientation
    /// to restart its cycle. isIdle is set once the idle sprite has been shown, so the next key
    /// press restarts the walk cycle even in the same direction.
    /// </summary>
    private bool isWalkingHorizontal, isWalkingVertical, isIdle = true, backwards, isWalking, changedDirection;
	/// <summary>
	/// Gates only the arrow-key steps; the Space action still runs when this is false.
	/// </summary>
	public bool canMove = true;
	/// <summary>
	/// Holds the target of the current step, or the tile in front that Space passes to
	/// IsObstacle.Activate. It is overwritten on every arrow press, including a blocked one.
	/// </summary>
	public Vector3 newPos = new Vector3(0, 0, 0);
    private MovementType movingTo;
    /// <summary>
    /// The walk and idle branches of Update share timer. animationTime is the 0.07 s that must
    /// build up between sprite changes.
    /// </summary>
    float timer, animationTime = 0.07f;
    /// <summary>
    /// Walk-frame position, from 0 to 4, used by the back-and-forth cycle in SetOrientation.
    /// </summary>
    int countMovemement;

	void Awake ()
	{
		// Keeps the GameObject alive across scene loads, so its position and facing carry over
		// when a new scene loads.
		DontDestroyOnLoad (this);
	}
	
	void Update ()
	{
	    if (isWalking)
	    {
	        // While walking, a new walk frame is shown each time more than 0.07 s has built up. A
	        // step of 0.125 s (0.25 units at 2 units per second) therefore shows one or two
	        // frames.
	        timer += Time.deltaTime;
	        if (timer > animationTime)
	        {
	            timer = 0;
                SetOrientation();
                
            }
            if (isWalkingHorizontal)
	        {
                // Arrival is tested before moving, so the step ends on the frame after MoveTowards
                // lands on the target. Exact float equality works because MoveTowards returns the
                // target itself once it is within reach. Clearing isWalking here lets the input
                // block below start the next step in the same frame while a key is held, which
                // gives continuous walking.
                if (transform.position.x == newPos.x)
                {
                    isWalkingHorizontal = false;
                    isWalking = false;
                    GetComponent<ExitMap>().IsExit(newPos);
                }
            
                // Moves at 2 units per second without overshooting newPos.
                transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * 2); 
	        }

	        else if (isWalkingVertical)
            {
                // Same arrival test as the horizontal case, on y, for vertical steps.
                if (transform.position.y == newPos.y)
                {
                    isWalkingVertical = false;
                    isWalking = false;
                    GetComponent<ExitMap>().IsExit(newPos);
                }

                transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * 2);
            }
		}

		// The else-if chain handles at most one key per frame, in the order right, left, up, down,
		// then Space. No arrow key can start a step while one is still running.
		if (Input.GetKey (KeyCode.RightArrow) && canMove && !isWalking)
		{
            // A new direction, or a step begun from idle, flags SetOrientation to restart the walk
            // cycle at frame 1.
            if(movingTo != MovementType.Droite || isIdle)
            {
               changedDirection = true;
            }
            // Facing is updated before the obstacle test. A blocked key therefore still turns the
            // character, and the idle branch then shows the idle sprite for that direction.
            movingTo = MovementType.Droite;
            
			newPos = transform.position;
			newPos.x += 0.25f;
			// Only a target that IsPathOk accepts starts the step; otherwise nothing moves this
			// frame.
			if (GetComponent<IsObstacle> ().IsPathOk (newPos))
			{
                isIdle = false;
                isWalking = true;
                isWalkingHorizontal = true;
            }
		}

		else if (Input.GetKey (KeyCode.LeftArrow) && canMove && !isWalking)
		{
            if (movingTo != MovementType.Gauche || isIdle)
            {
                changedDirection = true;
            }
            movingTo = MovementType.Gauche;
            newPos = transform.position;
			// Mirrors the right-arrow case, with x decreased by one step.
			newPos.x -= 0.25f;
			if (GetComponent<IsObstacle> ().IsPathOk (newPos))
			{
                isIdle = false;
                isWalking = true;
				isWalkingHorizontal = true;
            }
		}

		else if (Input.GetKey (KeyCode.UpArrow) && canMove && !isWalking)
		{
            if (movingTo != MovementType.Haut || isIdle)
            {
                changedDirection = true;
            }
            movingTo = MovementType.Haut;
            newPos = transform.position;
			newPos.y += 0.25f;
			if (GetComponent<IsObstacle> ().IsPathOk (newPos))
			{
                isIdle = false;
                isWalking = true;
                isWalkingVertical = true;
            }
		}

		else if (Input.GetKey (KeyCode.DownArrow) && canMove && !isWalking)
		{
            if (movingTo != MovementType.Bas || isIdle)
            {
                changedDirection = true;
            }
            movingTo = MovementType.Bas;
            newPos = transform.position;
			newPos.y -= 0.25f;
			if (GetComponent<IsObstacle> ().IsPathOk (newPos))
			{
                isIdle = false;
                isWalking = true;
                isWalkingVertical = true;
            }
		}

		else if (Input.GetKeyDown (KeyCode.Space) && !isWalking)
		{
			// Space uses GetKeyDown, so it fires once per press. It targets the tile one step
			// ahead in the current facing and passes it to IsObstacle.Activate without moving the
			// character.
			newPos = transform.position;
			if (movingTo == MovementType.Haut)
			{
				newPos.y += 0.25f;
			}
			else if (movingTo == MovementType.Droite)
			{
				newPos.x += 0.25f;
			}
			else if (movingTo == MovementType.Bas)
			{
				newPos.y -= 0.25f;
			}
			else if (movingTo == MovementType.Gauche)
			{
				newPos.x -= 0.25f;
			}

			GetComponent<IsObstacle> ().Activate (newPos);
		}

        // Once no step is running, the idle sprite for the current facing replaces the walk frame
        // the next time the timer passes 0.07 s. isIdle is also set here, so the next step
        // restarts the walk cycle.
        if(!isWalking)
        {
            timer += Time.deltaTime;
            if (timer > animationTime)
            {
                timer = 0;
                isIdle = true;
                if (movingTo == MovementType.Haut)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteIdleHaut;
                }
                else if (movingTo == MovementType.Bas)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteIdleBas;
                }
                else if (movingTo == MovementType.Gauche)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteIdleGauche;
                }
                else if (movingTo == MovementType.Droite)
                {
                    GetComponent<SpriteRenderer>().sprite = spriteIdleDroite;
                }
                
            }
        }
	}

    /// <summary>
    /// Shows the next walk frame for movingTo and moves countMovemement along a cycle that bounces
    /// between frames 1 and 4. Traced from a reset, counts 0, 1, 2 and 3 show frames 1 to 4 and
    /// leave the count at 4. The next call flips to backwards and recurses, showing frame 4 again
    /// and stepping down to count 0; the call after that flips forward and shows frame 1 again. The
    /// sequence is 1,2,3,4,4,3,2,1,1,2,… and each recursion is only one level deep, because after a
    /// flip the count always matches a frame branch.
    /// </summary>
    public void SetOrientation()
    {
        // Update requests this reset when the direction changed or the character was idle, so the
        // cycle starts again at frame 1.
        if (changedDirection)
        {
            changedDirection = false;
            countMovemement = 0;
            backwards = false;
        }
        if (movingTo == MovementType.Haut)
        {        
            if (!backwards)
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
                    // Upper turning point: switch to the backward sequence and rerun this call so
                    // a frame is still shown this tick.
                    backwards = true;
                    SetOrientation();
                    return;
                }
                countMovemement++;
            }
            else if (backwards)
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
                    // Lower turning point, mirrored: resume the forward sequence starting from
                    // frame 1.
                    backwards = false;
                    SetOrientation();
                    return;
                }
                countMovemement--;
            }
        }
        else if (movingTo == MovementType.Bas)
        {
            // The Bas, Gauche and Droite branches repeat the same back-and-forth cycle with their
            // own four sprites.
            if (!backwards)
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
            else if (backwards)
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
        else if (movingTo == MovementType.Gauche)
        {
            if (!backwards)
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
            else if (backwards)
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
        else if (movingTo == MovementType.Droite)
        {
            if (!backwards)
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
            else if (backwards)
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

    /// <summary>
    /// Sets the facing and shows the first walk frame from an integer code: 1 is Droite, 2 is Bas,
    /// 3 is Gauche and 4 is Haut. Any other value changes nothing. changedDirection is left
    /// untouched, so the next step still decides whether to restart the cycle from movingTo and
    /// isIdle.
    /// </summary>
    public void SetOrientationDoor(int orientationDoor)
    {
        if (orientationDoor == 1)
        {
            this.movingTo = MovementType.Droite;
            GetComponent<SpriteRenderer>().sprite = spriteDroite1;
        }
        else if (orientationDoor == 2)
        {
            this.movingTo = MovementType.Bas;
            GetComponent<SpriteRenderer>().sprite = spriteBas1;
        }
        else if (orientationDoor == 3)
        {
            this.movingTo = MovementType.Gauche;
            GetComponent<SpriteRenderer>().sprite = spriteGauche1;
        }
        else if (orientationDoor == 4)
        {
            this.movingTo = MovementType.Haut;
            GetComponent<SpriteRenderer>().sprite = spriteHaut1;
        }
    }
}
