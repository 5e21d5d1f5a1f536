using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public static class GHTool {
    public static PanelScript CreateAlertPanel(PanelScript.PanelButtonDelegate iYesButtonDelegate, PanelScript.PanelButtonDelegate iNoButtonDelegate, string iTitle, string iDescription) {
        return null;
    }

    public static void CreateConfirmationPanel(PanelScript.PanelButtonDelegate iYesButtonDelegate, PanelScript.PanelButtonDelegate iNoButtonDelegate, object iThirdButtonDelegate, string iTitle, string iDescription, string iYesText, string iNoText) {
    }

    public static void CreateBattleRunAdPanel(PanelScript.PanelButtonDelegate iYesButtonDelegate) {
    }

    public static GameObject CreatePanel(GameObject iPanelPrefab) {
        return null;
    }

    public static void MoveTo(GameObject iObject, Vector3 iPosition, float iTime) {
    }

    public static void MoveTo(GameObject iObject, Vector3 iPosition, float iTime, float iDelay, EZAnimation.EASING_TYPE iEasingType) {
    }

    public static void MoveBy(GameObject iObject, Vector3 iOffset, float iTime) {
    }

    public static void Move(GameObject iObject, Vector3 iFrom, Vector3 iTo, float iTime, object iArg1, object iArg2) {
    }

    public static void RotateTo(GameObject iObject, Vector3 iRotation, float iTime) {
    }

    public static void RotateTo(GameObject iObject, Vector3 iRotation, float iTime, object iArg1, object iArg2) {
    }

    public static void RotateBy(GameObject iObject, Vector3 iRotation, float iTime) {
    }

    public static void RotateBy(GameObject iObject, Vector3 iRotation, float iTime, float iDelay, EZAnimation.EASING_TYPE iEasingType) {
    }

    public static void ScaleTo(GameObject iObject, Vector3 iScale, float iTime) {
    }

    public static void ScaleTo(GameObject iObject, Vector3 iScale, float iTime, object iArg1, object iArg2) {
    }

    public static void FadeTo(GameObject iObject, float iAlpha, float iTime) {
    }

    public static void StopAnimation(GameObject iObject) {
    }

    public static void PlaySound(AudioClip iClip) {
    }

    public static void PlaySound(AudioClip iClip, Vector3 iPosition) {
    }

    public static void PlaySound(AudioClip iClip, Vector3 iPosition, float iVolume) {
    }

    public static void PlaySound(AudioClip[] iClips, Vector3 iPosition) {
    }

    public static void SwitchImageTo(GameObject iObject, string iSpriteName) {
    }

    public static string GetTimeSpanInString(TimeSpan iTimeSpan) {
        return null;
    }

    public static string SHA1Sum(string iText) {
        return null;
    }

    /// <summary>
    /// Splits one CSV row at commas; a quoted field may hold commas and doubled quotes ("" for ").
    /// </summary>
    public static string[] ParseRow(string iRow) {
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
                    inQuotes = false;
                }
            }
            else if (c == '"') {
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
        fields.Add(field.ToString());
        return fields.ToArray();
    }
}
