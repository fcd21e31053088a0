/*
 * Main menu screen: each button either moves to another subscene through OnExitSubScene or opens
 * the mail, leaderboard or achievement view. Entry has no animation, and while the tutorial is
 * unfinished the menu sends the player straight on to the intro screen.
 */
using UnityEngine;
using Calnevan.HitTower.Engine;
using Calnevan.Social;

public class MenuSubSceneObject : SubSceneObject
{
    public override void OnEnterSubScene()
    {
        OnEnterSubSceneDone();
    }

    public override void OnEnterSubSceneDone()
    {
        RaiseEnableSceneTransit();

        if (!GameDataHolder.GetInstance().IsTutorialFinished)
        {
            OnExitSubScene((int) SubsceneID.INTRO_SCREEN, (int) TransitMode.INTRO_SCREEN, true);
        }
    }

    /// <summary>
    /// No exit animation: forwards straight to OnExitSubSceneDone.
    /// </summary>
    public override void OnExitSubScene(int sceneID, int transitMode, bool destroyCurrentScene)
    {
        OnExitSubSceneDone(sceneID, transitMode, destroyCurrentScene);
    }

    public override void OnExitScreenDestroy()
    {
        base.OnExitScreenDestroy();
    }

    public void OnSettingsButtonClick()
    {
        OnExitSubScene((int) SubsceneID.SETTINGS_SCREEN, (int)TransitMode.SETTINGS_SCREEN, true);   
    }

    public void OnRankingButtonClick()
    {
        MultiGameServices.GetInstance().ShowLeaderboards();
    }
    
    public void OnPlayButtonClick()
    {
        OnExitSubScene((int) SubsceneID.CHOOSE_LEVEL_SCREEN, (int)TransitMode.MAIN_MENU_SCREEN_WITH_CHOOSE_LEVEL, true);
    }

    public void OnReportButtonClick()
    {
        SendEmail();
    }

    /// <summary>
    /// Opens a mail draft to the support address, with the localized report title plus the platform
    /// tag as its subject.
    /// </summary>
    private void SendEmail()
    {
        string email = "support@calnevan.example";
        string platform = " (Android)";
        string subject = MyEscapeURL(Localization.Get("EMAIL_REPORT_TITLE") + platform);
        Application.OpenURL("mailto:" + email + "?subject=" + subject);
    }
    
    private string MyEscapeURL (string url)
    {
        return WWW.EscapeURL(url).Replace("+","%20");
    }
    
    public void OnShowAchievementButtonClick()
    {
        MultiGameServices.GetInstance().ShowAchievements();
    }
}
