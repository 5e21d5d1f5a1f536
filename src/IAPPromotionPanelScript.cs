/*
 * Slides a promotion panel between an on-screen position and a raised one, and dims the background
 * behind it. Start picks positions for the current screen ratio, subscribes to language changes
 * and, while promotion time remains, fills the localized texts and starts a once-per-second
 * countdown. ShowPanel switches the visible state and plays a sound the first time the panel
 * appears. OnDestroy removes the language subscription made in Start, so the static delegate stops
 * calling a destroyed panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

public class IAPPromotionPanelScript : MonoBehaviour {

    public SpriteText titleText;
    public SpriteText descriptionText;
    public SpriteText actQuickText;
    public SpriteText timerText;
    public tk2dSprite darkBackground;
    
    private bool soundPlayed = false;
    /// <summary>
    /// ShowPanel only moves or dims when the requested state differs from this flag, so asking to
    /// show while already showing does nothing.
    /// </summary>
    private bool isShowing = true;
    private float MOVE_DUR = 0.2f;
    /// <summary>
    /// Both positions share x and z and differ only in y. Start replaces them for two screen
    /// ratios.
    /// </summary>
    private Vector3 IAP_PROMO_PANEL_IN_POS = new Vector3(-0.377f, 0.198f, -1.5f);
    private Vector3 IAP_PROMO_PANEL_OUT_POS = new Vector3(-0.377f, 2.8f, -1.5f);

    private void OnDestroy()
    {
        GameModel.changedLanguageDelegate -= ChangedLanguageHandler;
    }
    
    // Use this for initialization
    void Start() {
        if (GameModel.screenRatioHUD == ScreenRatioHUD.ipad3_4) {
            IAP_PROMO_PANEL_IN_POS = new Vector3(-0.642f, 0.09f, -1.5f);
            IAP_PROMO_PANEL_OUT_POS = new Vector3(-0.642f, 2.8f, -1.5f);
        }
        else if (GameModel.screenRatioHUD == ScreenRatioHUD.android1_6) {
            IAP_PROMO_PANEL_IN_POS = new Vector3(-0.47f, 0.198f, -1.5f);
            IAP_PROMO_PANEL_OUT_POS = new Vector3(-0.47f, 2.8f, -1.5f);
        }
        
        GameModel.changedLanguageDelegate += ChangedLanguageHandler;
        // With no promotion time left, the texts are not filled and no countdown runs.
        if (GameModel.instance.iAPHandler.iapPromotionTimeLeft.TotalSeconds > 0) {
            SetFonts();
            StartCoroutine(StartTimer());
        }
        if (!isShowing) {
            ShowPanel(false, false);
        }
    }
    
    public void ShowPanel(bool iShow, bool iWithAnimation)
    {
        if (iShow) {
            if (!isShowing) {
                darkBackground.color = new Color(0, 0, 0, 0.5f);
                
                if (iWithAnimation) {
                    GHTool.MoveTo(gameObject, IAP_PROMO_PANEL_IN_POS, MOVE_DUR);
                }
                else {
                    transform.localPosition = IAP_PROMO_PANEL_IN_POS;
                }
                
                // Only the first show of this instance plays the sound; later shows are silent.
                if (!soundPlayed) {
                    soundPlayed = true;
                    GHTool.PlaySound(Sound.soundGetItem);
                }
            }
        }
        else {
            if (isShowing) {
                darkBackground.color = new Color(0, 0, 0, 0);
                if (iWithAnimation) {
                    GHTool.MoveTo(gameObject, IAP_PROMO_PANEL_OUT_POS, MOVE_DUR);
                }
                else {
                    transform.localPosition = IAP_PROMO_PANEL_OUT_POS;
                }
            }
        }

        // This is set even when nothing moved, so repeated calls with the same value change
        // nothing.
        isShowing = iShow;
    }
    
    private IEnumerator StartTimer()
    {
        // Reads the remaining time again each second instead of counting down locally. The loop
        // ends only when the coroutine stops along with its object.
        while (true) {
            TimeSpan timeLeft = GameModel.instance.iAPHandler.iapPromotionTimeLeft;
            timerText.Text = GHTool.GetTimeSpanInString(timeLeft);
            yield return new WaitForSeconds(1);
        }
    }

    private void SetFonts() {
        titleText.Text = string.Empty;
        actQuickText.Text = string.Empty;
    
        FontModel fontModel = GameModel.instance.fontModel;
        fontModel.SetPromoPanelTitleFont(titleText);
        fontModel.SetPromoPanelDescriptionFont(descriptionText);
        fontModel.SetPromoPanelActQuickTextFont(actQuickText);
        fontModel.SetPromoPanelTimerFont(timerText);

        // A percentage of 0.25 gives a title starting with "25% ".
        titleText.Text = GameModel.instance.serverVars.iapPromotionPercentage * 100 + "% " + Localization.GetLocalizedString(112);

        if (GameModel.instance.iAPHandler.isDoingFirstTimeBonus) {
            descriptionText.Text = Localization.GetLocalizedString(114);
        }
        else {
            descriptionText.Text = Localization.GetLocalizedString(115);
        }

        actQuickText.Text = Localization.GetLocalizedString(113);
    }

    private void ChangedLanguageHandler(Language iLanguage) {
        SetFonts();
    }
}
