public class FontModel {
    public void SetLoadingTextFont(SpriteText iSpriteText) {
    }

    public void SetPromoPanelTitleFont(SpriteText iSpriteText) {
    }

    public void SetPromoPanelDescriptionFont(SpriteText iSpriteText) {
    }

    public void SetPromoPanelActQuickTextFont(SpriteText iSpriteText) {
    }

    public void SetPromoPanelTimerFont(SpriteText iSpriteText) {
    }
}
