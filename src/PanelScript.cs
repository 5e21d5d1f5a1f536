using UnityEngine;

/// <summary>
/// A HUD panel (Resources/HUD): title and description texts, and yes/no buttons that call their
/// delegates and close the panel. Children are wired by name.
/// </summary>
public class PanelScript : MonoBehaviour {
    public delegate void PanelButtonDelegate(PanelScript iPanelScript);

    public PanelButtonDelegate yesButtonDelegate;
    public PanelButtonDelegate noButtonDelegate;
    public float parameter1;
    public float parameter2;
    public float parameter3;

    public SpriteText titleText;
    public SpriteText descriptionText;
    public SpriteText yesText;
    public SpriteText noText;

    void Awake() {
        titleText = transform.Find("Title").GetComponent<SpriteText>();
        descriptionText = transform.Find("Description").GetComponent<SpriteText>();
        tk2dButton yesButton = transform.Find("YesButton").GetComponent<tk2dButton>();
        tk2dButton noButton = transform.Find("NoButton").GetComponent<tk2dButton>();
        yesText = yesButton.GetComponent<SpriteText>();
        noText = noButton.GetComponent<SpriteText>();
        yesButton.ButtonPressedEvent += YesButtonPressed;
        noButton.ButtonPressedEvent += NoButtonPressed;
    }

    /// <summary>
    /// The stand-in SpriteText has no alignment, so iCentered is not shown.
    /// </summary>
    public void SetDescription(string iDescription, bool iCentered) {
        descriptionText.Text = iDescription;
    }

    void YesButtonPressed(tk2dButton iButton) {
        if (yesButtonDelegate != null) {
            yesButtonDelegate(this);
        }
        Destroy(gameObject);
    }

    void NoButtonPressed(tk2dButton iButton) {
        if (noButtonDelegate != null) {
            noButtonDelegate(this);
        }
        Destroy(gameObject);
    }
}
