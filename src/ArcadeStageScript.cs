/*
 * The arcade stage keeps the score and the shared machine-in-use flag, and it spawns basketballs
 * over time. On the iPad screen ratio it moves the stage and stretches the camera's vertical
 * limits. The score lives in the saved variable PlaygroundSeasawPartCollect, so it persists
 * between visits, and each change is shown on the scoreboard. checkAllMech is called after an
 * upgrade is recorded, and it completes the all-upgrades objective once all four saved flags are
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcadeStageScript : StageScript
{
    public GameObject scoreboard;
    public GameObject basketball;
    public int maxScore = 999999;
    
    public float basketballDelaySpawn = 60.0f;
    
    private Vector3 STAGE_POS = new Vector3(0, -0.333f, 0);
    private int ObjectiveScore = 200;
    
    protected bool allowMachine = true;
    protected GameObject ballGO = null;
    
    protected override void Awake()
    {
        // Never remove base.Awake()
        base.Awake();
    }

    protected override void Start()
    {
        // Never remove base.Start()
        base.Start();
        // On iPad the stage moves down to STAGE_POS, and both camera limits are multiplied by
        // 1.333 so they match.
        if (GameModel.screenRatio == ScreenRatio.iPad)
        {
        	
        	gameObject.transform.localPosition = STAGE_POS;  
        	CameraFollowScript cameraScript = gameObject.GetComponent<CameraFollowScript>();
       		if (cameraScript != null)
        	{
        		cameraScript.minY *= 1.333f;
        		cameraScript.maxY *= 1.333f;
        	}
        }
        // Adding 0 points shows the saved score as soon as the stage starts.
        arcadeUpdateScore (0);
        
        StartCoroutine(runBasketball());
    }
    
    public void arcadeUpdateScore(int iPoints)
    {
    	int scoreNum = GameModel.instance.GetStageSavedVar (StageID.Arcade, StageSavedVar.PlaygroundSeasawPartCollect);
    	// The cap is checked before the points are added, so one addition can carry the stored
    	// score past maxScore, for example 999995 + 10 = 1000005. After that, every update returns
    	// at once.
    	if (scoreNum >= maxScore)
    	{
    		return;
    	}
    	
    	scoreNum += iPoints;
    	
		if(scoreboard != null && scoreboard.GetComponent<tk2dTextMesh>() != null)
		{
			scoreboard.GetComponent<tk2dTextMesh>().kerning = true;
			// Scores are zero-padded to six digits, so 42 shows as "000042". Longer numbers are
			// shown in full.
			scoreboard.GetComponent<tk2dTextMesh>().text = scoreNum.ToString().PadLeft(6, '0');
			scoreboard.GetComponent<tk2dTextMesh>().Commit();
		}
		
		GameModel.instance.SetStageSavedVar(StageID.Arcade, StageSavedVar.PlaygroundSeasawPartCollect, scoreNum);	

     	//Give card for reaching high score.
     	if (GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective36).objectiveState == ObjectiveState.Showing && scoreNum >= ObjectiveScore)
     	{
     		GameModel.instance.CompleteObjective(ObjectiveID.Objective36);
     	}
    }
    
    /// <summary>
    /// The pinball coin script reads this flag before it starts, clears it through disableMachine,
    /// and sets it again through enableMachine when its session ends.
    /// </summary>
    public virtual bool canTurnOnMachine()
    {
    	return allowMachine;
    }
    public virtual void disableMachine()
    {
    	allowMachine = false;
    }
    public virtual void enableMachine()
    {
    	allowMachine = true;
    }
    
    private IEnumerator runBasketball()
    {
    	// Spawning stops once the object is inactive. The first ball appears only after a full
    	// basketballDelaySpawn wait.
    	while(gameObject.active)
    	{
	    	yield return new WaitForSeconds(basketballDelaySpawn);
	    	// A new ball spawns only after the previous one is gone. Unity compares a destroyed
	    	// object as equal to null, so destroying the ball allows the next spawn.
	    	if(basketball != null && ballGO == null)
	    	{
	    		ballGO = Instantiate(basketball, defaultSpawnPos, Quaternion.identity) as GameObject;
	    		if(ballGO != null)
	    		{
	    			ballGO.transform.parent = transform;
	    		}
	    	}
    	}
    }
    
	//Check if player has collected all upgrades before trying to get the left over achievement card.
    public void checkAllMech()
    {
    	// The objective is completed only when all four upgrade flags equal 1 and the objective is
    	// still showing.
    	if( 	GameModel.instance.GetStageSavedVar (StageID.Arcade, StageSavedVar.PlaygroundTestPylonFlicked) == 1 &&
				GameModel.instance.GetStageSavedVar (StageID.Arcade, StageSavedVar.HallwayWeaponPart) == 1 &&
				GameModel.instance.GetStageSavedVar(StageID.Arcade, StageSavedVar.HallwayLastGoodBundleVersion) == 1 &&
				GameModel.instance.GetStageSavedVar (StageID.Arcade, StageSavedVar.ArcadePinBallMech) == 1 &&
				GameModel.instance.GetObjectiveInfo(ObjectiveID.Objective35).objectiveState == ObjectiveState.Showing)
    	{
    			GameModel.instance.CompleteObjective(ObjectiveID.Objective35); //All upgrades obtained
    	}
    }
	
}
