/*
 * Sways the eye object smoothly left and right around its vertical axis.
 */
using UnityEngine;

public class EyeRotationScript : MonoBehaviour 
{
	public GameObject eye;		//игровой объект, который будет вращаться

	void Update () {
		// Noise near 0..1, minus 0.5 and times 60, gives roughly ±30 degrees.
		float angle = (Mathf.PerlinNoise(0, Time.time / 2) - 0.5f) * 60;
		eye.transform.localEulerAngles = new Vector3(0, angle, 0);
	}
}
