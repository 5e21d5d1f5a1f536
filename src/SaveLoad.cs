using UnityEngine;
using System;
using System.IO;
using System.Text.Json;

/// <summary>
/// Writes and reads a SaveFile as JSON (every field) in Application.persistentDataPath.
/// </summary>
public class SaveLoad {
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static void WriteSaveFile(string iFileName, SaveFile iSaveFile) {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, iFileName), JsonSerializer.Serialize(iSaveFile, iSaveFile.GetType(), options));
    }

    /// <summary>
    /// Null when the file is missing or unreadable.
    /// </summary>
    public static T ReadSaveFile<T>(string iFileName) where T : SaveFile {
        string path = Path.Combine(Application.persistentDataPath, iFileName);
        if (!File.Exists(path)) {
            return null;
        }
        try {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
        }
        catch (Exception e) when (e is JsonException || e is IOException) {
            Debug.LogError("Can't read save file " + iFileName + ": " + e.Message);
            return null;
        }
    }
}
