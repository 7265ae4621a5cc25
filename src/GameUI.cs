/*
 * Slides the in-game pivots between on-screen and off-screen local positions. SetVisible records
 * each pivot's current position as its start and picks a target by its UI_TYPE. Update then
 * interpolates all pivots toward those targets as lerpAlpha rises at 2 per second. The static
 * IsVisible and CompletelyInvisible queries let other panels check whether a slide has finished.
 */
using UnityEngine;

/// <summary>
/// startPosition and targetPosition are filled by SetVisible and read each frame by Update.
/// </summary>
[System.Serializable]
public class AnimationUI
{
    public GameObject gameObject;
    public UI_TYPE uiType;
    [HideInInspector]
    public Vector3 startPosition;
    [HideInInspector]
    public Vector3 targetPosition;
}
public enum UI_TYPE
{
    Game_LeftPivot,
    Game_RightPivot,
    Game_TitlePivot,
    Game_BoardPivot,
    Game_PiecesPivot,

    Home_Title,
    Home_Core
}
public class GameUI : MonoBehaviour
{
    public AnimationUI[] Pivots;
    float lerpAlpha = 0;
    bool Visible;
    public static GameUI Instance;

    void Update()
    {
        lerpAlpha = Mathf.Min(1, lerpAlpha + Time.deltaTime*2);
        for (int i = 0; i < Pivots.Length; i++)
        {
            AnimationUI A = Pivots[i];
            // Vector3.Lerp clamps its factor to 0..1, so a slide from 0 takes half a second and
            // then holds at the target.
            A.gameObject.transform.localPosition = Vector3.Lerp(A.startPosition, A.targetPosition, lerpAlpha);
        }
    }
    public void SetVisible(bool _visible, float _lerpAlpha = 0)
    {
        Visible = _visible;
        lerpAlpha = _lerpAlpha;
        for (int i = 0; i < Pivots.Length; i++)
        {
            AnimationUI A = Pivots[i];
            // Starting from the current position lets a slide reversed midway continue without a
            // jump.
            A.startPosition = A.gameObject.transform.localPosition;
            if (A.uiType == UI_TYPE.Game_BoardPivot)
            {
                A.targetPosition = Visible ? new Vector3(0, 0, 2.5f) : new Vector3(0, 0, 3.75f);
            }
            if (A.uiType == UI_TYPE.Game_LeftPivot)
            {
                A.targetPosition = Visible ? new Vector3(0, 0, 0) : new Vector3(0, -9, 0);
            }
            if (A.uiType == UI_TYPE.Game_RightPivot)
            {
                A.targetPosition = Visible ? new Vector3(0, 0, 0) : new Vector3(10, 0, 0);
            }
            if (A.uiType == UI_TYPE.Game_TitlePivot)
            {
                A.targetPosition = Visible ? new Vector3(0, 0, 0) : new Vector3(0, 0, -1);
            }
            if (A.uiType == UI_TYPE.Game_PiecesPivot)
            {
                A.targetPosition = Visible ? new Vector3(0, 0, 0) : new Vector3(10, 0, 0);
            }

            
        
        }
    }
    public static bool IsVisible()
    {
        // With no instance the game view counts as hidden and settled.
        if (Instance == null)
            return false;
        return (Instance.Visible && Instance.lerpAlpha >= 1);
    }
    public static bool CompletelyInvisible()
    {
        if (Instance == null)
            return true;
        return (!Instance.Visible && Instance.lerpAlpha >= 1);
    }
    public void Init()
    {
        // Snapping to the hidden targets first and then showing makes every pivot slide in from
        // off-screen.
        SetVisible(false, 1);
        Update();
        SetVisible(true);
    }
    public void Awake()
    {
        Instance = this;
    }
    
}
