using UnityEngine;

public class PiecePosition : MonoBehaviour
{
    public int Index;
    BoxCollider colllider;
	public void OnMouseDown()
    {
        GameManager.SelectIndex(Index);
    }
    public void OnMouseUp()
    {
        GameManager.Instance.TryPlace();
    }
	void Awake () {
        colllider = GetComponent<BoxCollider>();
	}
    void Update()
    {
        // The collider only exists while this slot holds a tile, so empty slots never receive the
        // press and release callbacks.
        colllider.enabled = GameManager.Instance.HasTile(Index);
    }
}
