/*
 * Stage that, on iPad screen ratios only, moves itself to local position (0, -0.333, 0) after the
 * base start.
 */
using UnityEngine;

public class FastFoodStageScript : StageScript 
{
	Vector3 STAGE_POS = new Vector3(0, -0.333f, 0);
	override protected void Start()
	{
		base.Start();
		
		if(GameModel.screenRatio == ScreenRatio.iPad)
		{
			gameObject.transform.localPosition = STAGE_POS;
		}
	}
}
