/*
 * Scales its object up from zero to the scale it had when Init ran, over about a third of a
 * second, then removes only this component.
 */
using UnityEngine;

public class Grow : MonoBehaviour 
{
    Vector3 startScale, targetScale;
    float alpha;

    public void Init()
    {
        startScale = Vector3.zero;
        targetScale = transform.localScale;

        alpha = 0;
        // Applies zero scale at once, so the object does not appear at full size before the first
        // frame.
        Update();
    }

	void Update() 
    {
        transform.localScale = Vector3.Lerp(startScale, targetScale, alpha);
        alpha += Time.deltaTime * 3f;
        if (alpha >= 1)
        {
            transform.localScale = targetScale;
            Destroy(this);
        }
	}
}
