using UnityEngine;

public class Sound {
    public static AudioClip soundGetItem;
    public static AudioClip soundPurchase;
}
