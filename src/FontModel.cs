using UnityEngine;

/// <summary>
/// Gives texts the current language's fonts: Resources/Fonts/&lt;name&gt; (font text and material;
/// blank placeholders, the fonts are missing art).
/// </summary>
public class FontModel {
    const int TITLE_FONT = 0;
    const int TEXT_FONT = 1;
    // Per language: the title font and the text font.
    static readonly string[,] fontNames = { { "TitleFont", "TextFont" } };

    public void SetLoadingTextFont(SpriteText iSpriteText) {
        SetFont(iSpriteText, TEXT_FONT);
    }

    public void SetPromoPanelTitleFont(SpriteText iSpriteText) {
        SetFont(iSpriteText, TITLE_FONT);
    }

    public void SetPromoPanelDescriptionFont(SpriteText iSpriteText) {
        SetFont(iSpriteText, TEXT_FONT);
    }

    public void SetPromoPanelActQuickTextFont(SpriteText iSpriteText) {
        SetFont(iSpriteText, TITLE_FONT);
    }

    public void SetPromoPanelTimerFont(SpriteText iSpriteText) {
        SetFont(iSpriteText, TEXT_FONT);
    }

    void SetFont(SpriteText iSpriteText, int iFont) {
        string path = "Fonts/" + fontNames[(int)GameModel.language, iFont];
        iSpriteText.SetFont(Resources.Load(path, typeof(TextAsset)) as TextAsset, Resources.Load(path, typeof(Material)) as Material);
    }
}
