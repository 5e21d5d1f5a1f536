public class StatsHandler {
    public const int INCOME_TYPE_COUNT = 3;
    public const int MAX_IAP_TRACK_COUNT = 10;

    public void LogFlurryCompleteObjective(ObjectiveID iObjectiveID) {
    }
}
