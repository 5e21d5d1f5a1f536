/*
 * Constants shared across the scripts. The counts size per-id arrays in GameModel, and
 * TAG_BODY_PART is compared in BossScript's collision code.
 */
using UnityEngine;

public static class GHConst {
    /// <summary>
    /// These counts must equal the lengths of their enums, because arrays built from them are
    /// indexed by enum value.
    /// </summary>
    public const int STAGE_ID_COUNT = 5;
    public const int WEAPON_ID_COUNT = 16;
    public const int WEAPON_PART_ID_COUNT = 10;
    public const int OBJECTIVE_ID_COUNT = 12;
    public const int BOSS_ID_COUNT = 1;
    public const int IAP_ITEM_COUNT = 12;
    public const int FREE_COINT_TASK_TYPE_COUNT = 5;
    public const int LANGUAGE_COUNT = 1;
    public const int NARRATOR_EVENT_COUNT = 10;

    public const int LEVEL_TO_BE_SHOWN_ADS = 5;
    public const int LEVEL_TO_BE_SHOWN_RATE_PANEL = 3;

    /// <summary>
    /// Colliders carrying this tag count as the boss itself, so touching them does not end a hop.
    /// </summary>
    public const string TAG_BODY_PART = "BodyPart";
    public const string TAG_WALL = "Wall";

    public const string CHARTBOOST_UNKNOWN = "Unknown";
    public const string CHARTBOOST_BOSS_DEATH = "Boss Death";
    public const string CHARTBOOST_FREE_COIN = "Free Coin";
    public const string CHARTBOOST_FREE_DIAMOND = "Free Diamond";
    public const string CHARTBOOST_MORE_GAMES = "More Games";
    public const string CHARTBOOST_ANNOUNCEMENT = "Announcement";
    public const string CHARTBOOST_UPDATE_ANNOUNCEMENT = "Update Announcement";
    public const string CHARTBOOST_ANNOUNCEMENT_ADS = "Announcement Ads";

    public const string FACEBOOK_PAGE_ADDRESS = "https://www.facebook.com/";

    public const float SCREEN_WIDTH_HEIGHT_IPHONE_FULL16_9_RATIO = 16f / 9f;
    public static readonly Vector3 POS_OFF_SCREEN = new Vector3(-1000, -1000, 0);
}
