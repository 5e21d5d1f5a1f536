/*
 * Picks one sprite name from a configured list when the object starts, either evenly or by weight,
 * and applies it to the tk2dSprite on the same object if there is one.
 */
using UnityEngine;

public class RandomizeImageScript : MonoBehaviour {

    public string[] allImage;
    public bool weighted;
    public float[] imageWeight;
    // Use this for initialization
    void Start() {
        if (allImage.Length > 0) {
            string imageName = string.Empty;
            if (weighted) {
                if (allImage.Length != imageWeight.Length) {
                    Debug.LogError("allImage.Length != imageWeight.Length. Please check prefab settings.");
                    return;
                }

                float totalWeight = 0;
                foreach (float w in imageWeight) {
                    totalWeight += w;
                }

                // Each weight is subtracted in turn until the roll reaches zero; with weights
                // {1,3} and a roll of 2.5, the roll goes to 1.5 and then -1.5, so entry 1 is
                // chosen.
                float chosenWeight = Random.Range(0, totalWeight);
                for (int i = 0; i < allImage.Length; i++) {
                    chosenWeight -= imageWeight[i];
                    if (chosenWeight <= 0) {
                        imageName = allImage[i];
                        break;
                    }
                }
            }
            else {
                // Integer Range excludes its upper bound, so the index runs from 0 to Length-1.
                int random = Random.Range(0, allImage.Length);
                imageName = allImage[random];
            }
            tk2dSprite imageSprite = GetComponent<tk2dSprite>();
            if (imageSprite != null) {
                imageSprite.SetSprite(imageName);
            }
        }
    }
}
