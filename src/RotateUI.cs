/*
 * Spins its object about the z axis at RotateSpeed degrees per second since level load.
 */
using UnityEngine;

public class RotateUI : MonoBehaviour
{
    public float RotateSpeed;
   
	void Update ()
	{
        transform.rotation = Quaternion.Euler(0, 0, RotateSpeed * Time.timeSinceLevelLoad);
    }
}
