/*
 * Starts a timed pinball session when a coin is inserted. InsertCoinAction accepts the coin only
 * while this machine is off and the arcade stage allows machines, and it turns to the boss's
 * need-cash action when there are not enough coins. An accepted coin locks the stage flag, records
 * the pinball mech saved variable, checks the all-upgrades objective and starts runGame. runGame
 * hides screenOn, raises the flippers, waits useTime and then calls endGame. endGame clears the
 * flags, lowers the flippers and shows the screen again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcadePinballInsertCoinScript : InsertCoinScript
{
    public GameObject flippers;
    public GameObject screenOn;
    
    public float useTime = 30.0f;
    
    protected bool machineIsOn = false;
    protected GameObject pinballGO = null;
    protected ArcadeStageScript stageScript = null;
    
    protected override void Start()
    {
    	base.Start();
    }
    
    protected override void Update()
    {
    	base.Update();
    }
    
    public override void InsertCoinAction()
    {
    	// The stage script is looked up on every insert, so it always refers to the current stage.
    	stageScript = PlayScene.instance.GetCurrentStage().GetComponent<ArcadeStageScript>();
    	if (!machineIsOn && stageScript != null && stageScript.canTurnOnMachine())
    	{
			if (GameModel.instance.HasEnoughCoins(coinChargedAmount))
			{	
		    	machineIsOn = true;
		    	// The base coin handling runs only after both the machine checks and the coin
		    	// check have passed.
		    	base.InsertCoinAction();
		    	// Clearing the stage flag stops any machine that asks canTurnOnMachine from
		    	// starting until endGame re-enables it.
		    	stageScript.disableMachine();
		    	//record that the pinball mech has been turned on
		    	if(GameModel.instance.GetStageSavedVar (StageID.Arcade, StageSavedVar.ArcadePinBallMech) == 0)
		    	{
		    		GameModel.instance.SetStageSavedVar (StageID.Arcade, StageSavedVar.ArcadePinBallMech, 1);
		    	}
		    	// This runs after the mech flag is saved, so the pinball unlock counts toward the
		    	// all-upgrades check.
		    	stageScript.checkAllMech();
		    	StartCoroutine(runGame());
			}
			else
			{
				PlayScene.instance.GetCurrentBoss().PlayNeedCashAction();
			}
		}
    }
    
    protected IEnumerator runGame()
    {
    	if(screenOn != null && screenOn.GetComponent<tk2dSprite>() != null)
    	{
    		screenOn.GetComponent<tk2dSprite>().color = new Color(0,0,0,0);
		}
		// When flippers is unassigned there is no useTime wait, and endGame runs at once.
		if(flippers != null)
		{
        	GHTool.MoveBy(flippers, new Vector3(0,1,0), 1.0f);
	    	yield return new WaitForSeconds(useTime);
	    }
    	StartCoroutine(endGame());
    	yield return null;
    }
    
    protected IEnumerator endGame()
    {
    	// machineIsOn is cleared before the stage flag is restored, so the next coin is accepted
    	// as soon as the stage allows it.
    	machineIsOn = false;
    	GameObject stageGO = PlayScene.instance.GetCurrentStage();
		stageScript = stageGO.GetComponent<ArcadeStageScript>();
    	if(stageScript != null)
    	{
    		stageScript.enableMachine();
    	}	
		if(flippers != null)
		{
        	GHTool.MoveBy(flippers, new Vector3(0,-1,0), 1.0f);
	    	yield return new WaitForSeconds(1.0f);
	    }
	    if(screenOn != null && screenOn.GetComponent<tk2dSprite>() != null)
    	{
    		screenOn.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
    	}
    	yield return null;
    }
}
