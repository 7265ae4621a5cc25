/*
 * Runs the game-over panel. A button handler routes presses to sharing, purchases, leaderboard,
 * rating, returning home or restarting, and switches the other panels through their static
 * Instance fields. SetVisible and the per-frame Update share the static Visible flag and
 * lerpAlpha. On show they fade the groups in GameObjectLerpIn in one after another, and on hide
 * they fade them all together. Presses are accepted only after a fade-in has finished, and
 * UpdateRenderer refreshes the remove-ads buttons and the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{
    public GameObject ButtonShare;
    public GameObject ButtonRemoveAds;
    public GameObject ButtonRemoveAdsChecked;
    public GameObject ButtonLeaderboard;
    public GameObject ButtonRate;
    public GameObject ButtonHome;
    public GameObject ButtonRestart;

    public Text ScoreText;
    public Text ScoreTextSS;
    public CanvasGroup groupSS;
    public GameObject Core;
    /// <summary>
    /// Wrapping the inner array in a serializable class lets the inspector edit a list of lists;
    /// the outer index sets the order in which the groups start fading in.
    /// </summary>
    [System.Serializable]
    public class CanvasGroups
    {
        public CanvasGroup[] canvasGroups;
    }
    public CanvasGroups[] GameObjectLerpIn;

    public static bool Visible = false;
    /// <summary>
    /// Progress of the current transition, climbing to 1 in Update; SetVisible may start it below 0
    /// to add a delay.
    /// </summary>
    float lerpAlpha = 0;

    public static GameOverUI Instance;
    public void OnButtonPressed(string type)
    {
        // Presses are ignored while a piece is held or while the panel is still fading.
        if (GameManager.Instance.SelectedPiece != null)
            return;
        if (!IsVisible())
            return;

        if (type.Equals("Share"))
        {
            // Hides at once: lerpAlpha 1 sets every group alpha to 0 and turns Core off. It then
            // re-shows from -0.5, so the first group waits half a second before fading in.
            SetVisible(false, 1);
            groupSS.alpha = 2;
            SoundManager.Play(SoundManager.Instance.ClipCameraSnap);
            ShareManager.OnButtonPressed_Share();
            SetVisible(true, -0.5f);
        }
        // Each branch is a separate if, so only the matching type runs; the click sound and
        // UpdateRenderer below follow any accepted press, even an unknown type.
        if (type.Equals("RemoveAds"))
        {
            IAP.PurchaseRemoveAds();
        }
        if (type.Equals("RemoveAdsChecked"))
        {
            Debug.Log("RemoveAdsChecked (Restore purchase) TODO");
        }
        if (type.Equals("Leaderboard"))
        {
            GPGS.ShowLeaderboard();
        }
        if (type.Equals("Rate"))
        {
            Application.OpenURL("https://app.example/rate");
        }
        if (type.Equals("Home"))
        {
            SetVisible(false);
            GameUI.Instance.SetVisible(false);
            HomeUI.Instance.SetVisible(true);
            MenuUI.Instance.SetVisible(false);

            ADS.ShowInterstitial();
        }
        if (type.Equals("Restart"))
        {
            SetVisible(false);
            GameUI.Instance.SetVisible(true);
            HomeUI.Instance.SetVisible(false);
            MenuUI.Instance.SetVisible(false);

            GameManager.Init();
        }
        SoundManager.Play(SoundManager.Instance.ClipButtonClick1);
        UpdateRenderer();
		
    }
    public void SetVisible(bool _visible, float _lerpAlpha = 0)
    {
        Visible = _visible;
        lerpAlpha = _lerpAlpha;
        if (Visible)
        {
            // Zeroing every alpha makes the staggered fade start from transparent each time.
            for (int i = 0; i < GameObjectLerpIn.Length; i++)
            {
                for (int x = 0; x < GameObjectLerpIn[i].canvasGroups.Length; x++)
                {
                    GameObjectLerpIn[i].canvasGroups[x].alpha = 0;
                }
            }
        }
        // Running Update now applies the new state in this frame rather than the next.
        Update();
        
        UpdateRenderer();
    }
	void UpdateRenderer()
	{
	    ButtonRemoveAds.SetActive(GameSettings.EnabledAds());
        ButtonRemoveAdsChecked.SetActive(!GameSettings.EnabledAds());
        if (HudManager.Instance != null)
        {
            ScoreText.text = "" + HudManager.Instance.Score;
            ScoreTextSS.text = "" + HudManager.Instance.Score;
        }
		
	}

    void Update()
    {
        float speedShowMul = 3f;
        if (!Visible)
        {
            // Hiding advances at 3 per second, about a third of a second from 0; showing advances
            // at 1 per second.
            lerpAlpha = Mathf.Min(1, lerpAlpha + Time.deltaTime * speedShowMul);
            
        }
        else
        {
            lerpAlpha = Mathf.Min(1, lerpAlpha + Time.deltaTime);
        }
        
        if (Visible)
        {
            for (int i = 0; i < GameObjectLerpIn.Length; i++)
            {
                for (int x = 0; x < GameObjectLerpIn[i].canvasGroups.Length; x++)
                {
                    
                        // Group i starts once lerpAlpha reaches i/N. With four groups they start
                        // at 0, 0.25, 0.5 and 0.75 seconds, and each reaches full alpha 0.25 s
                        // later at 4 per second.
                        if(lerpAlpha >= i * (1f / GameObjectLerpIn.Length) )
                        {
                            GameObjectLerpIn[i].canvasGroups[x].alpha = Mathf.Min(1, GameObjectLerpIn[i].canvasGroups[x].alpha + (Time.deltaTime * (speedShowMul + 1f)));
                        }
                    
                }
            }
        }
        else
        {
            for (int i = 0; i < GameObjectLerpIn.Length; i++)
            {
                for (int x = 0; x < GameObjectLerpIn[i].canvasGroups.Length; x++)
                {
                    GameObjectLerpIn[i].canvasGroups[x].alpha = 1f - lerpAlpha;
                }
            }
        }
        // Core stays active during a fade-out and switches off once hiding completes.
        Core.SetActive(Visible || lerpAlpha < 1);
        groupSS.alpha = Mathf.Max(0, groupSS.alpha - (Time.deltaTime * 2.5f));
    }
    public bool IsVisible()
    {
        
        return (Visible && lerpAlpha >= 1);
    }
    void Awake()
    {
        Instance = this;
        // Starts fully hidden with no fade-out.
        SetVisible(false, 1);
        groupSS.alpha = 0;
    }
}
