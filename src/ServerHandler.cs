using System.Collections.Generic;

public class ServerHandler {
    public string baseGHServerURL;

    public static string TryGettingResponseData(Dictionary<string, object> iResponseData, string iKey) {
        return null;
    }

    public void UpdatePlayerLastRatedVersion() {
    }
}
