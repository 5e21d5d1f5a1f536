using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerHandler {
    // The game server's address ending in "/", set by the host part (empty: no server).
    public string baseGHServerURL = string.Empty;

    public static string TryGettingResponseData(Dictionary<string, object> iResponseData, string iKey) {
        object value;
        // A missing key and a null value both give an empty string, and a stored long 5 gives "5".
        if (iResponseData.TryGetValue(iKey, out value) && value != null) {
            return value.ToString();
        }
        return string.Empty;
    }

    public void UpdatePlayerLastRatedVersion() {
        GameModel.instance.StartCoroutine(UpdatePlayerLastRatedVersionEnum());
    }

    IEnumerator UpdatePlayerLastRatedVersionEnum() {
        WWWForm form = new WWWForm();
        form.AddField("imei", GHTool.SHA1Sum(SystemInfo.deviceUniqueIdentifier));
        form.AddField("version", GameModel.appVersion);

        WWW www = new WWW(baseGHServerURL + "UpdatePlayerLastRatedVersion.php", form);
        yield return www;

        if (www.error != null) {
            Debug.LogError("WWW error:" + www.error);
        }
    }
}
