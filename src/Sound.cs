using UnityEngine;

/// <summary>
/// The shared sound clips (blank placeholders: the audio is missing art).
/// </summary>
public class Sound {
    public static AudioClip soundGetItem = AudioClip.Create("GetItem", 22050, 1, 44100, false);
    public static AudioClip soundPurchase = AudioClip.Create("Purchase", 22050, 1, 44100, false);
}
