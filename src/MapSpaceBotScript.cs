using UnityEngine;
using System.Collections;

public class MapSpaceBotScript : MonoBehaviour {
    public string[] pathNames;
    /// <summary>
    /// Paired by index with pathNames, so the arrays must have the same length.
    /// </summary>
    public float[] tweenTimes;

    private string pathName;
    private float tweenTime;

    public tk2dSprite boosters;

    bool purchesed= false;

	// Use this for initialization
	protected void Start () {
        Boosters(false);
        StartCoroutine(TweenEnum());
	}

    //Randomizes the path and the time it takes to travol it
    private void PickPathAndTime()
    {
        // The int Range excludes its maximum, so every index is valid.
        int rand = Random.Range(0, pathNames.Length);
        pathName = pathNames[rand];
        tweenTime = tweenTimes[rand];
    }
    //Fixes the locations of the Paths to the bot
    private void FixTweenerLocation()
    {
        // Moves the named path so it starts at the bot's current position and keeps the bot's z.
        Vector3[] originalPath = iTweenPath.GetPath(pathName);
        //get the differece between the original path start and the charectors current distance
        Vector3 correctionDist = originalPath[0] - transform.position;
        //Z distance is not changed
        correctionDist.z = 0;
        //orginal z
        float originalZ = transform.position.z;

        //got through all the points and store it back in the tweener maker to be used later
        for (int i = 0; i < originalPath.Length; i++)
        {
            originalPath[i] = originalPath[i] - correctionDist;
            originalPath[i].z = originalZ;
            // Writes the shifted nodes back into the shared path, so every user of that name sees
            // the move.
            iTweenPath.paths[pathName.ToLower()].nodes[i] = originalPath[i];
        }
    }

    private IEnumerator TweenEnum()
    {
        tk2dSprite botImage = GetComponent<tk2dSprite>();

		while (true) {
            if (!purchesed && botImage) {
                // The bot starts flying only once its sprite is fully opaque, and then keeps
                // flying for good.
                if (botImage.color.a == 1) {
                    purchesed = true;
                }
            }

			if (purchesed) {
				PickPathAndTime ();
				FixTweenerLocation ();
				Boosters (true);
				iTween.MoveTo (gameObject, iTween.Hash ("path", iTweenPath.GetPath (pathName), "time", tweenTime, "easetype", iTween.EaseType.linear));
				int waitTime = Random.Range (3, 10);
				// Boosters stay on for exactly the tween time, then the bot rests 3 to 9 seconds.
				yield return new WaitForSeconds (tweenTime);
				Boosters (false);
				yield return new WaitForSeconds (waitTime);
			} else {
				yield return new WaitForSeconds (3);
			}
		}
    }

    //fades out boosters and turns off emmitors
    private void Boosters(bool turnOn)
    {

        // Fades the booster sprite by alpha only and toggles every emitter among the children
        // together.
        Color boostersColor = boosters.color;

        //fadeout
        ParticleEmitter[] pE = GetComponentsInChildren<ParticleEmitter>();
        if (turnOn)
        {
            boostersColor.a = 1;

            foreach (ParticleEmitter p in pE)
            {
                p.emit = true;
            }
        }
        else
        {
            boostersColor.a = 0;
            foreach (ParticleEmitter p in pE)
            {
                p.emit = false;
            }
        }
        boosters.color = boostersColor;
    }
}
