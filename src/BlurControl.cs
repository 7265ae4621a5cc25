/*
 * Drives the _blurSizeXY float on this object's material from the Up and Down buttons, keeping it
 * between 0 and 20, and prints the current value on screen.
 */
using UnityEngine;

public class BlurControl : MonoBehaviour 
{
	private float value;

	private void Start () 
	{
		value = 0;
		transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
	}

	private void Update () 
	{
		if(Input.GetButton("Up"))
		{
			// Rises one unit per second while held.
			value += Time.deltaTime;
			if(value > 20)
				value = 20;

			transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
		}
		else if(Input.GetButton("Down"))
		{
			// Falls one unit per second while held and is floored at 0.
			value = (value - Time.deltaTime)%20;
			if(value < 0)
				value = 0;

			transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
		}
	}
	
	private void OnGUI()
	{
		GUI.TextArea(new Rect(10, 10, 200, 50), "Press the 'Up' and 'Down' arrows \nto interact with the blur plane\nCurrent value: " + value);	
	}
}
