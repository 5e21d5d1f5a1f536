/*
 * Holds one objective's fixed data and its progress through the states Locked, Unlocked, Showing,
 * Completed and Collected. Each transition method logs a warning when the current state is not the
 * expected one before it, but sets the new state anyway. Completing and collecting pass the
 * objective's id to static delegates shared by all objectives, and completing also raises the
 * player's objective count and logs a stat. Title and description are arrays indexed by the
 * current language.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ObjectiveInfo {
    public delegate void CompleteObjectiveDelegate(ObjectiveID iObjectiveID);
    public delegate void CollectRewardNowDelegate(ObjectiveID iObjectiveID);
    
    /// <summary>
    /// Static, so one subscriber receives events from every objective. A null delegate means nobody
    /// listens, and the call is skipped.
    /// </summary>
    public static CompleteObjectiveDelegate completeObjectiveDelegate;
    public static CollectRewardNowDelegate collectRewardNowDelegate;

    public ObjectiveInfo(ObjectiveID iObjectiveID, ObjectiveState iObjectiveState, string[] iTitle, 
                         string[] iDescription, int iRewardCoin, int iRewardDiamond, int iRewardHeart, int iRewardXP, BossID iBossFace, int iObjectiveCompleteCount) {
        this.objectiveID = iObjectiveID;
        this.objectiveState = iObjectiveState;
        this.title = iTitle;
        this.description = iDescription;
        this.rewardCoin = iRewardCoin;
        this.rewardDiamond = iRewardDiamond;
        this.rewardHeart = iRewardHeart;
        this.rewardXP = iRewardXP;
        this.bossFace = iBossFace;
        this.objectiveCompleteCount = iObjectiveCompleteCount;
    }

    public ObjectiveID objectiveID { get; private set; }

    public ObjectiveState objectiveState { get; private set; }

    public string[] title { get; private set; }

    public string[] description { get; private set; }

    public int rewardCoin { get; private set; }

    public int rewardDiamond { get; private set; }

    public int rewardHeart { get; private set; }

    public int rewardXP { get; private set; }
    
    public BossID bossFace { get; private set; }

    /// <summary>
    /// The only property with a public setter, so other code can change the count after
    /// construction.
    /// </summary>
    public int objectiveCompleteCount { get; set; }

    public void UnlockObjective() { // Objective got unlocked effect
        if (this.objectiveState != ObjectiveState.Locked) {
            Debug.LogWarning("Objective Was not Locked");
        }
        this.objectiveState = ObjectiveState.Unlocked;
    }

    public void ShowObjective() {
        if (this.objectiveState != ObjectiveState.Unlocked) {
            Debug.LogWarning("Objective was Completed, Locked or already being Shown:" + objectiveID);
        }
        this.objectiveState = ObjectiveState.Showing;
    }

    public void CompleteObjective() {
        if (this.objectiveState != ObjectiveState.Showing) {
            Debug.LogWarning("Objective Was Not Being Showns");
        }
        this.objectiveState = ObjectiveState.Completed;
        
        if (completeObjectiveDelegate != null) {
            completeObjectiveDelegate(this.objectiveID);
        }

        // Increments objective completion once per objective
        GameModel.instance.playerInfo.IncrementObjectiveCount();

        // Runs after the delegate, so listeners already see the Completed state but not the
        // updated count or stat.
        GameModel.instance.statsHandler.LogFlurryCompleteObjective(this.objectiveID);
    }

    public void CollectObjectiveReward() { // Collect Reward, then level up
        if (this.objectiveState != ObjectiveState.Completed) {
            Debug.LogWarning("Objective Was Not Completed");
        }
        this.objectiveState = ObjectiveState.Collected;

        if (collectRewardNowDelegate != null) {
            collectRewardNowDelegate(this.objectiveID);
        }
    }

    public string GetObjectiveTitle() {
        // Expects one entry per language; the enum value is used directly as the index.
        return this.title[(int)GameModel.language];
    }

    public string GetObjectiveDescription() {
        return this.description[(int)GameModel.language];
    }
}
