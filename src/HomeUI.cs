/*
 * Runs the home screen. OnButtonPressed stores day-night, shadow and sound settings through
 * GameSettings, and opens purchase, rating, sharing, leaderboard and achievement screens. It also
 * starts play by showing the game pivots and calling GameManager.Init. SetVisible and Update slide
 * the title and core pivots in or out at 3 per second. UpdateRenderer swaps each toggle button and
 * the high-score label to match the stored settings. Presses count only once a slide has finished
 * and no piece is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeUI : MonoBehaviour
{
    public Button ButtonPlay;
    public GameObject ButtonAchievement;
    public GameObject ButtonHighscore;
    public GameObject ButtonRate;
    public GameObject ButtonShare;
    public GameObject ButtonTurnDayOn;
    public GameObject ButtonTurnDawnOn;
    public GameObject ButtonTurnNightOn;
    public GameObject ButtonTurnSoundOn;
    public GameObject ButtonTurnSoundOff;
    public GameObject ButtonTurnShadowOn;
    public GameObject ButtonTurnShadowOff;
    public GameObject ButtonRemoveAds;
    public GameObject ButtonRemoveAdsChecked;
    
    public GameObject Core;
    public GameObject TitlePivot;
    public Text ScoreText;

    /// <summary>
    /// Static, so it is shared by every instance; IsVisible also requires lerpAlpha to have reached
    /// 1.
    /// </summary>
    public static bool Visible = false;
    float lerpAlpha = 0;
    public AnimationUI[] Pivots;
    public static HomeUI Instance;
    public void OnButtonPressed(string type)
    {
        if (GameManager.Instance.SelectedPiece != null)
            return;
        if (!IsVisible())
            return;

        // Day, Dawn and Night store 0, 1 and 2 under strDay before the scene is updated.
        if (type.Equals("Day"))
        {
            GameSettings.SetValue(GameSettings.strDay, 0);
            GameSettings.UpdateDayNight();
        }
        if (type.Equals("Dawn"))
        {
            GameSettings.SetValue(GameSettings.strDay, 1);
            GameSettings.UpdateDayNight();
        }
        if (type.Equals("Night"))
        {
            GameSettings.SetValue(GameSettings.strDay, 2);
            GameSettings.UpdateDayNight();
        }
        if (type.Equals("ShadowOn"))
        {
            GameSettings.SetEnabled(GameSettings.strShadow, true);
            GameSettings.UpdateShadow();
        }
        if (type.Equals("ShadowOff"))
        {
            GameSettings.SetEnabled(GameSettings.strShadow, false);
            GameSettings.UpdateShadow();
        }
        if (type.Equals("SoundOn"))
        {
            GameSettings.SetEnabled(GameSettings.strSound, true);
            GameSettings.UpdateSound();
        }
        if (type.Equals("SoundOff"))
        {
            GameSettings.SetEnabled(GameSettings.strSound, false);
            GameSettings.UpdateSound();
        }
        // Slides the game pivots in and starts a new game through GameManager.Init.
        if (type.Equals("Play"))
        {
            SetVisible(true);
            GameUI.Instance.SetVisible(true);
            Instance.SetVisible(false);

            GameManager.Init();
        }
        if (type.Equals("Rate"))
        {
            Application.OpenURL("https://app.example/rate");
        }
        if (type.Equals("Share"))
        {
            SoundManager.Play(SoundManager.Instance.ClipCameraSnap);
            ShareManager.OnButtonPressed_Share();
        }
        if (type.Equals("Achievement"))
        {
            GPGS.ShowAchievements();
        }
        if (type.Equals("Highscore"))
        {
            GPGS.ShowLeaderboard();
        }
        if (type.Equals("RemoveAds"))
        {
            IAP.PurchaseRemoveAds();
        }
        if (type.Equals("RemoveAdsChecked"))
        {
            Debug.Log("RemoveAdsChecked (Restore purchase) TODO");
        }
        // Every accepted press, even one matching no branch, plays the click and refreshes the
        // buttons.
        SoundManager.Play(SoundManager.Instance.ClipButtonClick1);
        UpdateRenderer();
    }

    public void SetVisible(bool _visible, float _lerpAlpha = 0)
    {
        Visible = _visible;
        lerpAlpha = _lerpAlpha;
        for (int i = 0; i < Pivots.Length; i++)
        {
            AnimationUI A = Pivots[i];
            // The current position becomes the start, so a reversed slide continues from where it
            // is.
            A.startPosition = A.gameObject.transform.localPosition;
            if (A.uiType == UI_TYPE.Home_Title)
            {
                A.targetPosition = Visible ? new Vector3(0, 0, 0) : new Vector3(9, 0, 0);
            }
            if (A.uiType == UI_TYPE.Home_Core)
            {
                A.targetPosition = Visible ? new Vector3(0, -1, 0) : new Vector3(0, -10, 0);
            }

            
        
        }

        // Update runs at once so the first step happens in this frame.
        Update();
        UpdateRenderer();
    }
    void UpdateRenderer()
    {
        // Only the button for the next mode is shown, with 2 used when nothing is stored. Night
        // (2) shows the Day button, Day (0) shows Dawn and Dawn (1) shows Night, so presses cycle
        // Day, Dawn, Night.
        ButtonTurnDayOn.SetActive(GameSettings.GetValue(GameSettings.strDay, 2) == 2);
        ButtonTurnDawnOn.SetActive(GameSettings.GetValue(GameSettings.strDay, 2) == 0);
        ButtonTurnNightOn.SetActive(GameSettings.GetValue(GameSettings.strDay, 2) == 1);
        // Each On button appears while its setting is off, and each Off button while it is on.
        ButtonTurnShadowOn.SetActive(!GameSettings.EnabledShadows());
        ButtonTurnShadowOff.SetActive(GameSettings.EnabledShadows());
        ButtonTurnSoundOn.SetActive(!GameSettings.EnabledSounds());
        ButtonTurnSoundOff.SetActive(GameSettings.EnabledSounds());
        ButtonRemoveAds.SetActive(GameSettings.EnabledAds());
        ButtonRemoveAdsChecked.SetActive(!GameSettings.EnabledAds());
        // Shows the stored high score, or 0 when none is saved.
        ScoreText.text = ""+GameSettings.GetValue(HudManager.strHighScore, 0);
    }

    void Update()
    {
        // At 3 per second a slide from 0 finishes in about a third of a second.
        lerpAlpha = Mathf.Min(1, lerpAlpha + Time.deltaTime*3);
        for (int i = 0; i < Pivots.Length; i++)
        {
            AnimationUI A = Pivots[i];
            A.gameObject.transform.localPosition = Vector3.Lerp(A.startPosition, A.targetPosition, lerpAlpha);
        }
    }
    public bool IsVisible()
    {

        return (Visible && lerpAlpha >= 1);
    }
    void Awake()
    {
        Instance = this;
        // Starting at lerpAlpha 1 places the pivots at their off-screen targets immediately.
        SetVisible(false, 1);
    }
}
