using UnityEngine;

public class PanelScript : MonoBehaviour {
    public delegate void PanelButtonDelegate(PanelScript iPanelScript);

    public PanelButtonDelegate yesButtonDelegate;
    public float parameter1;
    public float parameter2;
    public float parameter3;

    public void SetDescription(string iDescription, bool iCentered) {
    }
}
