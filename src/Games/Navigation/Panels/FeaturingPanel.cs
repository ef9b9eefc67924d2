/*
 * Shows the game held in FeatureGameManager.gameToPromote. OnForcePromote copies its icon in,
 * launches the panel and logs whether the showing was forced. OnPromoteClick builds a store link,
 * plays the click, logs, opens the link and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Games.Navigation.Panels
{
    /// <summary>
    /// Shows the promoted game's icon; its button opens the game's store page.
    /// </summary>
    public class FeaturingPanel : BasePanel
    {
        public Image imgIcon;

        public void OnForcePromote(bool isForced)
        {
            imgIcon.sprite = FeatureGameManager.gameToPromote.sprIcon;
            LaunchPanel();
            GoogleAnalyticsV4.instance.LogEvent("FeaturingPanel", "Promote Show", isForced ? "Forced" : "User", 0);
        }

        public void OnPromoteClick()
        {
            FeatureGame game = FeatureGameManager.gameToPromote;
            string appUrl = string.Empty;
            // Android gets a market: link built from the bundle id and iOS the stored store link;
            // on other platforms appUrl stays empty.
            if (Application.platform == RuntimePlatform.Android)
                appUrl = "market://details?id=" + game.appBundle;
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                appUrl = game.iosStoreLink;

            AudioManager.instance.PlaySoundClip(AudioManager.instance.click);
            GoogleAnalyticsV4.instance.LogEvent("FeaturingPanel", "User Interaction", "Promote Click", 0);
            Application.OpenURL(appUrl);
            ClosePanel();
        }
    }
}
