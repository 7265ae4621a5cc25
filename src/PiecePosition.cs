using UnityEngine;

public class PiecePosition : MonoBehaviour
{
    public int Index;
    BoxCollider boxCollider;
	public void OnMouseDown()
    {
        GameManager.SelectIndex(Index);
    }
    public void OnMouseUp()
    {
        GameManager.Instance.TryPlace();
    }
	void Awake () {
        boxCollider = GetComponent<BoxCollider>();
	}
    void Update()
    {
        // The collider is enabled only while this tray position holds a piece, so empty positions
        // never receive the press and release callbacks.
        boxCollider.enabled = GameManager.Instance.HasPiece(Index);
    }
}
