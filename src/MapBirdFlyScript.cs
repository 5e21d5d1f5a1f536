using UnityEngine;
using System.Collections;

/// <summary>
/// Loops forever, respawning the bird at a random spot around its start and moving it by a fixed
/// offset.
/// </summary>
public class MapBirdFlyScript : MonoBehaviour {

    public string Image1;//The Birds First Looking Image when it Flaps (Left Wing)
    public string Image2;//The Birds Second Looking Image when it Flaps (Right Wing)
    private bool Image1Bool;//Used to Switch from isImage1 to Image2
    public float TravalX;//How Far Along do you want it to Fly in X Direction
    public float TravalY;//How Far Along do you want it to Fly in Y Direction
    private Vector3 MoveBy;//used to move/Tween the MapBird
    public float SpawnHeight;//How High Off the Ground the bird will Spawn
    public float SpawnWidth;// How Wide the Bird will Spawn
    private Vector3 StartPos;//Used for the Spawn Point
    public float flapDelay; //How Fast the Wings Flap
    public float TravalTime; //How long it Takes the Bird to Fly across Screen in Seconds
    public float plusOrMinus; // How Much the TravalTime will Change per Cycle

	// Use this for initialization
	void Start () {
        Image1Bool = true;//Start with Image1
        StartPos = transform.position;//Set BirdPos from his Spawn Point
        MoveBy = new Vector3(TravalX, TravalY, 0);//Set MoveBy to decide the Travaling Pos of the Bird
        StartCoroutine(FlapWings(flapDelay));//Starts the Flapping
        StartCoroutine(Fly(TravalTime));//Starts the Travaling
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    protected IEnumerator FlapWings(float Delay)//When Flapping start Coroutine with the Delay you Input
    {
        // Runs until the object is destroyed or disabled; each Delay seconds it alternates between
        // the two images.
        while (true)//Keep this function Running While the game is running(to prevent other Functions from stopping when this is Running)
        {
            yield return new WaitForSeconds(Delay);
            if (Image1Bool == true)//if Image1 is showing, switch to Image2
            {
                Image1Bool = false;
                GHTool.SwitchImageTo(gameObject, Image2);
            }
            else //if Image2 was showing, switch back to Image1
            {
                Image1Bool = true; //now display the Image1
                GHTool.SwitchImageTo(gameObject, Image1);
            }
        }
    }
    protected IEnumerator Fly(float travalTime)// when this Function is called Start this Coroutine, with the travale time
    {
        // Each pass picks a new spawn point inside a SpawnWidth by SpawnHeight box centred on the
        // first position.
        while (true) //Keep the Function running till  the game is closed 

        {
            Vector3 newStartPos = StartPos;//Set Start Pos to a new Vector 3 Called newStartPos
            float newX = Random.Range(-SpawnWidth / 2, SpawnWidth / 2); //Set a random position on the x axis with the range being wide
            newStartPos.x += newX;//Add the random number to the starting position
            float newY = Random.Range(-SpawnHeight / 2, SpawnHeight / 2);//Set a random Position on the y axis //with the range being High)
            newStartPos.y += newY;//Add it to the startPosition
            transform.position = newStartPos;//to set the number, the game must use the Transform funtion

            // With 4 and plusOrMinus 1 each pass takes 3 to 5 seconds.
            float flyTime = travalTime;//This gets how small we want to change the fly time Per event

            flyTime += Random.Range(-plusOrMinus, plusOrMinus);//This can make the flying time a bit faster/slower
            GHTool.MoveBy(gameObject, MoveBy, flyTime);// Moves the Bird based on the amount of travel and the new time
            // Waiting exactly the move time makes the next respawn happen as the move ends.
            yield return new WaitForSeconds(flyTime);// Waits to Restart this Function for the Time it Takes for the Bird to Travel accross Screen
        }
    }
}
