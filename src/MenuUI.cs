/*
 * Runs the in-game settings menu, which slides its Core object up from below. OnButtonPressed
 * works in two stages. While the game pivots are shown and the menu is not fully open, it handles
 * opening the menu and undo. Once the menu is fully open, it handles day-night, shadow and sound
 * settings, returning home, resuming and sharing. SetVisible turns GameManager input off while the
 * menu is open. Update keeps the undo and settings buttons interactable only while the menu is
 * fully closed over a fully shown game.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUI : MonoBehaviour
{
    public GameObject ButonHome;
    public GameObject ButtonTurnDayOn;
    public GameObject ButtonTurnDawnOn;
    public GameObject ButtonTurnNightOn;
    public GameObject ButtonTurnSoundOn;
    public GameObject ButtonTurnSoundOff;
    public GameObject ButtonPlay;
    public GameObject ButtonTurnShadowOn;
    public GameObject ButtonTurnShadowOff;
    public GameObject ButtonCamera;
    public GameObject Core;
    public Button ButtonUndo;
    public Button ButtonOpenSettings;

    private int counter = 0;
    public static bool Visible = false;
    Vector3 startPosition;
    Vector3 targetPosition;
    /// <summary>
    /// Progress of the current slide; starting it at 1 moves Core to its target at once.
    /// </summary>
    public float lerpAlpha = 0;

    public static MenuUI Instance;
    public void OnButtonPressed(string type)
    {
        if (GameManager.Instance.SelectedPiece != null)
            return;
        // After MenuOpen, SetVisible resets lerpAlpha to 0 and one Update step leaves it near 0.05
        // at 60 frames per second. The second block below therefore does not also handle the same
        // press.
        if(GameUI.IsVisible())
        {
            if(!IsVisible())
            {
                if (type.Equals("MenuOpen"))
                {
                    SetVisible(true);
                }
                if (type.Equals("Undo"))
                {
                    GameManager.Instance.GameStateManager.UndoState();
                }

                SoundManager.Play(SoundManager.Instance.ClipButtonClick1);
            }
        }
        if (IsVisible())
        {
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
            if (type.Equals("Home"))
            {
                // Returns to the home screen with the game pivots slid away, then shows an
                // interstitial.
                SetVisible(false);
                GameUI.Instance.SetVisible(false);
                HomeUI.Instance.SetVisible(true);

                ADS.ShowInterstitial();
            }
            if (type.Equals("Play"))
            {
                SetVisible(false);
            }
            if (type.Equals("Camera"))
            {
                // Closes the menu at once, with no slide, before sharing.
                SetVisible(false, 1);
                SoundManager.Play(SoundManager.Instance.ClipCameraSnap);
                ShareManager.OnButtonPressed_Share();
            }
            SoundManager.Play(SoundManager.Instance.ClipButtonClick1);
        }
        
        // Runs for every press, including ignored ones.
        UpdateRenderer();
    }
    void UpdateRenderer()
    {
        // Shows the button for the next day mode: a stored 2, or nothing stored, shows Day; 0
        // shows Dawn; 1 shows Night.
        ButtonTurnDayOn.SetActive(GameSettings.GetValue(GameSettings.strDay, 2) == 2);
        ButtonTurnDawnOn.SetActive(GameSettings.GetValue(GameSettings.strDay, 2) == 0);
        ButtonTurnNightOn.SetActive(GameSettings.GetValue(GameSettings.strDay, 2) == 1);
        ButtonTurnShadowOn.SetActive(!GameSettings.EnabledShadows());
        ButtonTurnShadowOff.SetActive(GameSettings.EnabledShadows());
        ButtonTurnSoundOn.SetActive(!GameSettings.EnabledSounds());
        ButtonTurnSoundOff.SetActive(GameSettings.EnabledSounds());
    }

	void Update ()
	{
        lerpAlpha = Mathf.Min(1, lerpAlpha + Time.deltaTime*3);
        Core.transform.localPosition = Vector3.Lerp(startPosition, targetPosition, lerpAlpha);
        // Both buttons lock during any menu or game slide, so undo or reopening cannot start
        // mid-transition.
        ButtonUndo.interactable = GameManager.EnabledUndo && GameManager.HasPreviousState() && CompletelyInvisible() && GameUI.IsVisible();
        ButtonOpenSettings.interactable = CompletelyInvisible() && GameUI.IsVisible();
	}


    public void SetVisible(bool _visible, float _startLerpAlpha = 0)
    {
        Visible = _visible;
        // Input is off from the moment opening starts until closing begins.
        GameManager.EnabledInput = !Visible;
        lerpAlpha = _startLerpAlpha;
        startPosition = Core.transform.localPosition;
        targetPosition = Visible ? new Vector3(0, 0, 0) : new Vector3(0, -10, 0);
        Update();
        UpdateRenderer();
    }

    public static bool IsVisible()
    {
        if (Instance == null)
            return false;
        return (Visible && Instance.lerpAlpha >= 1);
    }
    
    public static bool CompletelyInvisible()
    {
        if (Instance == null)
            return true;
        // With no instance the menu counts as closed.
        return (!Visible && Instance.lerpAlpha >= 1);
    }

	void Awake ()
	{
        Instance = this;
        // Starts closing from lerpAlpha 0, so Core slides from its scene position down to y -10
        // over about a third of a second.
        SetVisible(false);
	}
	
}
