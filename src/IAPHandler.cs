/*
 * Reads the promotion and first-time bonus state from GameModel's player info and server
 * variables, storing nothing itself.
 */
using System;

/// <summary>
/// The in-app purchase promotion as the save holds it.
/// </summary>
public class IAPHandler {
    public TimeSpan iapPromotionTimeLeft {
        get {
            GameModel gameModel = GameModel.instance;
            DateTime endTime = gameModel.playerInfo.iapPromotionStartTime.AddHours(gameModel.serverVars.iapPromotionDurationInHours);
            TimeSpan timeLeft = endTime - gameModel.GetCurrentDateTime();
            // Clamped at zero, so a promotion that started 30 hours ago with a 24-hour duration
            // reports zero rather than minus six hours.
            return timeLeft > TimeSpan.Zero ? timeLeft : TimeSpan.Zero;
        }
    }

    public bool isDoingFirstTimeBonus {
        get { return GameModel.instance.playerInfo.isDoingFirstTimeBonus; }
    }
}
