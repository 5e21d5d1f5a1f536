/*
 * Covers the screen while a stage loads. Start hides the game cameras, places the boss image near
 * the lower right of the orthographic view, and runs a coroutine that shows a climbing percentage
 * until loading ends or hasFailedToLoad is set. The coroutine then removes its pieces in stages
 * and destroys the object, and OnDestroy turns the cameras back on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

public class LoadingScreenScript : MonoBehaviour {
    public SpriteText LoadingLabel;
    public GameObject bossImage;
    public GameObject backgroundSprite;
    public GameObject swirly;
    public GameObject loadingText;

    public bool hasFailedToLoad = false;
    
    // Use this for initialization
    void Start() {
        SetFont();
        
        PlayScene.instance.FPSCamera.enabled = false;
        PlayScene.instance.HUDCamera.enabled = false;

        if (bossImage != null) {
            // x is the right edge minus 0.4 and y is the bottom edge plus 0.44; with size 1 and
            // aspect 1.5 that gives 1.1 and -0.56.
            bossImage.transform.localPosition = new Vector3(PlayScene.instance.mainCamera.aspect * PlayScene.instance.mainCamera.orthographicSize - .4f, 
                                                            .44f - PlayScene.instance.mainCamera.orthographicSize,
                                                            bossImage.transform.localPosition.z);
        }
        
        StartCoroutine(GetStageLoadingStatus());
    }
    
    void OnDestroy() {
        if (PlayScene.instance.FPSCamera != null) {
            PlayScene.instance.FPSCamera.enabled = true;
        }
        
        if (PlayScene.instance.HUDCamera != null) {
            PlayScene.instance.HUDCamera.enabled = true;
        }
    }
    
    // Init class functions
    void SetFont() {
        FontModel fontModel = GameModel.instance.fontModel;
        fontModel.SetLoadingTextFont(LoadingLabel);
    }

    //Update is called once per frame
    void Update() {

    }

    public void SetText(string iText) {
        LoadingLabel.Text = iText;
    }

    private IEnumerator GetStageLoadingStatus() {
        SpriteText loadProgress = loadingText.GetComponent<SpriteText>();
        // Integer bounds pick a whole number from 3 to 10.
        float randomStart = UnityEngine.Random.Range(3, 11);
        float incCounter = 0;
        
        loadProgress.Text = randomStart + "%";
        
        while (PlayScene.instance.IsStageLoading() && !hasFailedToLoad) {
            // The random offset and the 0.4 added per 0.3-second tick keep the number moving. A
            // start of 5, ten ticks and half loaded gives 5 + 4 + 50 = 59%, and any sum above 100
            // is capped.
            float shownPercentage = randomStart + incCounter + PlayScene.instance.GetStageLoadingPercentage() * 100;
            
            if (shownPercentage > 100) {
                shownPercentage = 100;
            }
                
            loadProgress.Text = Mathf.Floor(shownPercentage) + "%";
            
            yield return new WaitForSeconds(0.3f);
            incCounter += .4f;
        }
        
        if (!hasFailedToLoad) {
            loadProgress.Text = 100 + "%";
        }
        else {
            loadProgress.Text = "......";
        }
        
        yield return new WaitForSeconds(1f);
        
        Destroy(swirly);
        Destroy(loadProgress);
        Destroy(LoadingLabel);
        Destroy(bossImage);
        
        yield return new WaitForSeconds(0.3f);
        GHTool.FadeTo(backgroundSprite, 0, 1);
        
        yield return new WaitForSeconds(1f);
        
        // Destroying the object runs OnDestroy, which re-enables the cameras.
        Destroy(gameObject);
    }
}
