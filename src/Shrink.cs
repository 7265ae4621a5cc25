/*
 * Captures the object's scale on Awake, shrinks it linearly to zero over about a third of a
 * second, then destroys the whole GameObject.
 */
using UnityEngine;

public class Shrink : MonoBehaviour 
{
    Vector3 startScale, targetScale;
    float alpha;

    void Awake()
    {
        startScale = transform.localScale;
        targetScale = Vector3.zero;

        alpha = 0;
    }

	void Update() 
    {
        transform.localScale = Vector3.Lerp(startScale, targetScale, alpha);
        alpha += Time.deltaTime * 3f;
        if (alpha >= 1)
            Destroy(gameObject);
	}
}
