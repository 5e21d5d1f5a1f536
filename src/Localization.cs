/*
 * Loads a localization table from a text resource into a static map that links each numeric id to
 * one string per language, and looks strings up by the current GameModel.language. The count
 * helpers choose between two keys depending on whether a count is at most 1, so 0 and negative
 * counts take the first key.
 */
using UnityEngine;
using System.Collections.Generic;

public class Localization : MonoBehaviour {
    private static Dictionary<int, string[]> allStrings = new Dictionary<int, string[]>();  // id to value

	void Awake () {
        InitScript();
    }

    void InitScript() {
        string filePath = "Documents/Localization";
        TextAsset txtAsset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
        if (txtAsset == null) {
            Debug.LogError("Can't load Documents/Localization.txt");
        }
        string[] lines = txtAsset.text.Split(new[] { '\n' });
        int index = 0;
        // Starts at 1 to skip the header row. Rows whose first cell is empty or "Key" are skipped
        // too.
        for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++) {
            string line = lines[lineIndex];
            if (line.Trim() == string.Empty)
                continue;
            string[] values = GHTool.ParseRow(line);
            if (values[0].Trim() == "Key" || values[0].Trim() == string.Empty) // in case an extra blank line sneak in or first line
                continue;
            index = 0;
            // An id that fails to parse leaves index at 0. A later row with the same id overwrites
            // an earlier one.
            int.TryParse(values[0], out index);
            string[] translations = new string[GHConst.LANGUAGE_COUNT];
            // Column 1 is not read. Languages start at column 2, in the order of the Language
            // values used for lookup.
            int firstLanguageColumn = 2;
            for (int i = 0; i < GHConst.LANGUAGE_COUNT; i++) {
                translations[i] = values[firstLanguageColumn + i];
            }

            allStrings[index] = translations;
        }
    }
    
    public static string GetLocalizedString(int iKey) {
        string result = string.Empty;
        
        if (allStrings.ContainsKey(iKey)) {
            result = allStrings[iKey][(int) GameModel.language];
        }
        else {
            Debug.LogError("Localized string KEY: (" + iKey + ") not found for LANGUAGE: " + GameModel.language + "!  Damn You!");
        }

        return result;
    }
    
    public static string GetHeartString(float iCount) {
        if (iCount <= 1) {
            return GetLocalizedString(10);
        }
        
        return GetLocalizedString(11);
    }
    
    public static string GetDiamondString(float iCount) {
        if (iCount <= 1) {
            return GetLocalizedString(8);
        }
        
        return GetLocalizedString(9);
    }
    
    public static string GetCoinString(float iCount) {
        if (iCount <= 1) {
            return GetLocalizedString(6);
        }
        
        return GetLocalizedString(7);
    }
}
