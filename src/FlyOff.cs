/*
 * Moves the object along the main camera's right at 15 units per second, and destroys it once its
 * screen x leaves the screen.
 */
using UnityEngine;

public class FlyOff : MonoBehaviour
{
	private void Update ()
	{
		Vector3 camRight = Camera.main.transform.right;
		Vector3 newPos = transform.position + camRight*Time.deltaTime*15;
		transform.position = newPos;
		Vector3 posIngame = Camera.main.WorldToScreenPoint(newPos);
		
		if(posIngame.x > Screen.width || posIngame.x < 0)
		{
			Destroy(gameObject);
		}
	}
}
