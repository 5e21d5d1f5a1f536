using UnityEngine;

/// <summary>
/// A weapon part lying on the stage: a click while it can be clicked collects it into the save.
/// </summary>
public class WeaponPartStageObjectScript : StageObjectScript {
	public int weaponPartID;

	protected override void ClickAction(Vector3 iBeganPos, Vector3 iCurrentPos) {
		base.ClickAction(iBeganPos, iCurrentPos);
		PlayerInfo playerInfo = GameModel.instance.playerInfo;
		playerInfo.weaponPartCount[weaponPartID]++;
		playerInfo.weaponPartHasFound[weaponPartID] = true;
		playerInfo.totalWeaponPartCollected++;
		GameModel.instance.SaveGame();
		Destroy(gameObject);
	}
}
