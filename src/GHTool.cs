/*
 * Static helpers shared by the scripts: they build HUD panels from prefabs under Resources/HUD,
 * tween an object's local transform through TweenScript, play one-shot sounds, switch sprites,
 * format times, hash text and split CSV rows. Each tween passes TweenScript a factory that reads
 * the start value when it is invoked and returns a setter taking t, where 0 gives the start and 1
 * the target. Panels get their button delegates and texts right after they are instantiated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public static class GHTool {
    /// <summary>
    /// Returns the panel so that callers can adjust it further.
    /// </summary>
    public static PanelScript CreateAlertPanel(PanelScript.PanelButtonDelegate iYesButtonDelegate, PanelScript.PanelButtonDelegate iNoButtonDelegate, string iTitle, string iDescription) {
        return CreateHUDPanel("AlertPanelPrefab", iYesButtonDelegate, iNoButtonDelegate, iTitle, iDescription);
    }

    /// <summary>
    /// The third delegate is always null in the scripts; the panel has two buttons.
    /// </summary>
    public static void CreateConfirmationPanel(PanelScript.PanelButtonDelegate iYesButtonDelegate, PanelScript.PanelButtonDelegate iNoButtonDelegate, object iThirdButtonDelegate, string iTitle, string iDescription, string iYesText, string iNoText) {
        // The button captions are set after the shared setup has filled in the title and
        // description.
        PanelScript panelScript = CreateHUDPanel("ConfirmationPanelPrefab", iYesButtonDelegate, iNoButtonDelegate, iTitle, iDescription);
        panelScript.yesText.Text = iYesText;
        panelScript.noText.Text = iNoText;
    }

    public static void CreateBattleRunAdPanel(PanelScript.PanelButtonDelegate iYesButtonDelegate) {
        // This panel has no no-button delegate and empty title and description texts.
        CreateHUDPanel("BattleRunAdPanelPrefab", iYesButtonDelegate, null, string.Empty, string.Empty);
    }

    static PanelScript CreateHUDPanel(string iPrefabName, PanelScript.PanelButtonDelegate iYesButtonDelegate, PanelScript.PanelButtonDelegate iNoButtonDelegate, string iTitle, string iDescription) {
        // A missing prefab gives null here, and Instantiate then throws; the prefab must also have
        // a PanelScript with title and description texts.
        PanelScript panelScript = CreatePanel(Resources.Load("HUD/" + iPrefabName) as GameObject).GetComponent<PanelScript>();
        panelScript.yesButtonDelegate = iYesButtonDelegate;
        panelScript.noButtonDelegate = iNoButtonDelegate;
        panelScript.titleText.Text = iTitle;
        panelScript.descriptionText.Text = iDescription;
        return panelScript;
    }

    public static GameObject CreatePanel(GameObject iPanelPrefab) {
        return (GameObject)UnityEngine.Object.Instantiate(iPanelPrefab);
    }

    #region Tweens (over frames, on the local transform)

    public static void MoveTo(GameObject iObject, Vector3 iPosition, float iTime) {
        // Linear, with no delay.
        MoveTo(iObject, iPosition, iTime, 0, EZAnimation.EASING_TYPE.Linear);
    }

    public static void MoveTo(GameObject iObject, Vector3 iPosition, float iTime, float iDelay, EZAnimation.EASING_TYPE iEasingType) {
        Transform theTransform = iObject.transform;
        TweenScript.Run(iObject, TweenScript.Kind.Move, iTime, iDelay, iEasingType, () => {
            Vector3 from = theTransform.localPosition;
            // Example: from (0,0,0) to (2,0,0), t of 0.25 places the object at (0.5,0,0).
            return t => theTransform.localPosition = from + (iPosition - from) * t;
        });
    }

    public static void MoveBy(GameObject iObject, Vector3 iOffset, float iTime) {
        // The target is fixed now from the current position, so the object ends there even if it
        // moves before the tween starts.
        MoveTo(iObject, iObject.transform.localPosition + iOffset, iTime);
    }

    /// <summary>
    /// The last two arguments are always null in the scripts.
    /// </summary>
    public static void Move(GameObject iObject, Vector3 iFrom, Vector3 iTo, float iTime, object iArg1, object iArg2) {
        // The start position is set at once; the two extra arguments are ignored.
        iObject.transform.localPosition = iFrom;
        MoveTo(iObject, iTo, iTime);
    }

    public static void RotateTo(GameObject iObject, Vector3 iRotation, float iTime) {
        Transform theTransform = iObject.transform;
        TweenScript.Run(iObject, TweenScript.Kind.Rotate, iTime, 0, EZAnimation.EASING_TYPE.Linear, () => {
            Quaternion from = theTransform.localRotation;
            // Slerps to an absolute rotation, unlike RotateBy, which adds to the start rotation.
            return t => theTransform.localRotation = Quaternion.Slerp(from, Quaternion.Euler(iRotation), t);
        });
    }

    public static void RotateTo(GameObject iObject, Vector3 iRotation, float iTime, object iArg1, object iArg2) {
        // The extra arguments are ignored.
        RotateTo(iObject, iRotation, iTime);
    }

    public static void RotateBy(GameObject iObject, Vector3 iRotation, float iTime) {
        RotateBy(iObject, iRotation, iTime, 0, EZAnimation.EASING_TYPE.Linear);
    }

    public static void RotateBy(GameObject iObject, Vector3 iRotation, float iTime, float iDelay, EZAnimation.EASING_TYPE iEasingType) {
        Transform theTransform = iObject.transform;
        TweenScript.Run(iObject, TweenScript.Kind.Rotate, iTime, iDelay, iEasingType, () => {
            Quaternion from = theTransform.localRotation;
            // Adds a fraction of the turn to the start rotation: (0,0,90) at t 0.5 gives 45
            // degrees more, and an angle such as 720 spins twice over the tween.
            return t => theTransform.localRotation = from * Quaternion.Euler(iRotation * t);
        });
    }

    public static void ScaleTo(GameObject iObject, Vector3 iScale, float iTime) {
        Transform theTransform = iObject.transform;
        TweenScript.Run(iObject, TweenScript.Kind.Scale, iTime, 0, EZAnimation.EASING_TYPE.Linear, () => {
            Vector3 from = theTransform.localScale;
            return t => theTransform.localScale = from + (iScale - from) * t;
        });
    }

    public static void ScaleTo(GameObject iObject, Vector3 iScale, float iTime, object iArg1, object iArg2) {
        // The extra arguments are ignored.
        ScaleTo(iObject, iScale, iTime);
    }

    /// <summary>
    /// Fades the object's tk2dSprite, or else its renderer's material.
    /// </summary>
    public static void FadeTo(GameObject iObject, float iAlpha, float iTime) {
        // Both components are looked up once, when the fade is requested; an object with neither a
        // sprite nor a renderer throws when the tween starts.
        tk2dSprite sprite = iObject.GetComponent<tk2dSprite>();
        Renderer theRenderer = iObject.renderer;
        TweenScript.Run(iObject, TweenScript.Kind.Fade, iTime, 0, EZAnimation.EASING_TYPE.Linear, () => {
            Color from = sprite != null ? sprite.color : theRenderer.material.color;
            return t => {
                Color color = from;
                // Only alpha changes and the colour stays as it was at the start; fading from
                // alpha 1 to 0 gives 0.5 at t 0.5.
                color.a = from.a + (iAlpha - from.a) * t;
                if (sprite != null) {
                    sprite.color = color;
                }
                else {
                    theRenderer.material.color = color;
                }
            };
        });
    }

    public static void StopAnimation(GameObject iObject) {
        // Stops every tween on the object, whatever its kind.
        TweenScript.StopAll(iObject);
    }

    #endregion

    public static void PlaySound(AudioClip iClip) {
        // Plays at the world origin at full volume.
        PlaySound(iClip, Vector3.zero, 1);
    }

    public static void PlaySound(AudioClip iClip, Vector3 iPosition) {
        PlaySound(iClip, iPosition, 1);
    }

    public static void PlaySound(AudioClip iClip, Vector3 iPosition, float iVolume) {
        // A null clip is ignored without error.
        if (iClip != null) {
            AudioSource.PlayClipAtPoint(iClip, iPosition, iVolume);
        }
    }

    /// <summary>
    /// Plays one of the clips, picked at random.
    /// </summary>
    public static void PlaySound(AudioClip[] iClips, Vector3 iPosition) {
        if (iClips != null && iClips.Length > 0) {
            // The integer Random.Range excludes its upper bound, so every index from 0 to Length -
            // 1 can be picked.
            PlaySound(iClips[UnityEngine.Random.Range(0, iClips.Length)], iPosition);
        }
    }

    public static void SwitchImageTo(GameObject iObject, string iSpriteName) {
        iObject.GetComponent<tk2dSprite>().SetSprite(iSpriteName);
    }

    /// <summary>
    /// hh:mm:ss, with the days in front from 24 hours on.
    /// </summary>
    public static string GetTimeSpanInString(TimeSpan iTimeSpan) {
        // Example: 1 day, 2 h, 3 min and 4 s gives "1d 02:03:04"; 90 minutes gives "01:30:00".
        string time = iTimeSpan.Hours.ToString("00") + ":" + iTimeSpan.Minutes.ToString("00") + ":" + iTimeSpan.Seconds.ToString("00");
        if (iTimeSpan.Days > 0) {
            return iTimeSpan.Days + "d " + time;
        }
        return time;
    }

    /// <summary>
    /// The SHA-1 of the text's UTF-8 bytes, in lower-case hex.
    /// </summary>
    public static string SHA1Sum(string iText) {
        byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(iText));
        // Convert.ToHexString writes upper-case hex, so the 20-byte hash is lowered into 40
        // lower-case digits.
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    /// <summary>
    /// Splits one CSV row at commas; a quoted field may hold commas and doubled quotes ("" for ").
    /// </summary>
    public static string[] ParseRow(string iRow) {
        // A character-by-character state machine: inQuotes decides whether commas end fields.
        // Example: a,"b,""c""",d gives a | b,"c" | d.
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool inQuotes = false;
        for (int i = 0; i < iRow.Length; i++) {
            char c = iRow[i];
            if (inQuotes) {
                if (c != '"') {
                    field.Append(c);
                }
                else if (i + 1 < iRow.Length && iRow[i + 1] == '"') {
                    field.Append('"');
                    i++;
                }
                else {
                    // A lone quote closes the quoted part; any text after it is still added to the
                    // same field.
                    inQuotes = false;
                }
            }
            else if (c == '"') {
                // A quote outside quotes opens quoting anywhere in a field and is not kept.
                inQuotes = true;
            }
            else if (c == ',') {
                fields.Add(field.ToString());
                field.Length = 0;
            }
            else if (c != '\r') {
                field.Append(c);
            }
        }
        // The last field is always added, so an empty row gives one empty field and "a," gives
        // two.
        fields.Add(field.ToString());
        return fields.ToArray();
    }
}
