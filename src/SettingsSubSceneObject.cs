/*
 * Settings screen whose music and sound-effect toggles mirror SoundConfiguration: Awake hooks up
 * the change handlers, Start shows the stored settings, and each toggle change writes straight
 * back. The menu button returns to the main menu; entry and exit complete at once.
 */
using UnityEngine;

using System;

using Calnevan.HitTower.Engine;
using Calnevan.HitTower.UI;
using Calnevan.Sound;

public class SettingsSubSceneObject : SubSceneObject
{
    private OnOffButton m_MusicToggleButton;
    private OnOffButton m_SFXToggleButton;
    
    /// <summary>
    /// Finds the toggles by child name; Awake runs before Start, so the handlers are attached
    /// before the initial values are set.
    /// </summary>
    private void Awake()
    {
        m_MusicToggleButton = GetChildGameObject("MusicOnOffButton").GetComponent<OnOffButton>();
        m_MusicToggleButton.IsValueChanged += new Calnevan.Events.EventDispatcher.EventHandler(OnMusicOnOffValueChanged);

        m_SFXToggleButton = GetChildGameObject("SoundEffectOnOffButton").GetComponent<OnOffButton>();
        m_SFXToggleButton.IsValueChanged += new Calnevan.Events.EventDispatcher.EventHandler(OnSFXOnOffValueChanged);
    }
    
    private void Start()
    {
        m_MusicToggleButton.IsOn = SoundConfiguration.IsMusicEnabled;
        m_SFXToggleButton.IsOn = SoundConfiguration.IsSoundEffectEnabled;
    }

    private void OnMusicOnOffValueChanged(MonoBehaviour sender, EventArgs args)
    {
        // GameSubscene reads this setting when a game starts, to decide whether music mode can be
        // chosen.
        SoundConfiguration.IsMusicEnabled = m_MusicToggleButton.IsOn;
    }
    
    private void OnSFXOnOffValueChanged(MonoBehaviour sender, EventArgs args)
    {
        SoundConfiguration.IsSoundEffectEnabled = m_SFXToggleButton.IsOn;
    }
    
    public override void OnEnterSubScene()
    {
        OnEnterSubSceneDone();
    }

    public override void OnEnterSubSceneDone()
    {
        RaiseEnableSceneTransit();
    }

    /// <summary>
    /// No exit animation: passes straight through to OnExitSubSceneDone.
    /// </summary>
    public override void OnExitSubScene(int sceneID, int transitMode, bool destroyCurrentScene)
    {
        OnExitSubSceneDone(sceneID, transitMode, destroyCurrentScene);
    }

    public void OnMenuButtonClicked()
    {
        OnExitSubScene((int) SubsceneID.MAIN_MENU_SCREEN, (int) TransitMode.MAIN_MENU_SCREEN, true);
    }
}
