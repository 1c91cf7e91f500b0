/*
 * Pitch comes from a private running total and not from the transform, so it stays within the Y
 * limits. The axes field chooses yaw with pitch, yaw alone or pitch alone.
 */
using UnityEngine;

/// <summary>
/// Rotates by the mouse's motion in each frame; vertical angle is kept within the Y limits.
/// </summary>
public class MouseLook : MonoBehaviour {

	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15.0f;
	public float sensitivityY = 15.0f;
	public float multi = 1.0f;
	public float minimumX = -360.0f;
	public float maximumX = 360.0f;
	public float minimumY = -60.0f;
	public float maximumY = 60.0f;
	float rotationY = 0.0f;
	public float mouseX;
	public float mouseY;

	void Update()
	{
		mouseX = Input.GetAxis("Mouse X");
		mouseY = Input.GetAxis("Mouse Y");

		if (axes == RotationAxes.MouseXAndY)
		{
			// Yaw is read back from the current angle and offset by this frame's mouse motion.
			float rotationX = transform.localEulerAngles.y + mouseX * sensitivityX;
			
			// For example, 55 plus a mouse Y of 0.5 times 15 gives 62.5, which clamps to 60; it is
			// negated when applied.
			rotationY += mouseY * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			// Yaw-only mode turns relative to the current rotation.
			transform.Rotate(0, mouseX * sensitivityX, 0);
		}
		else
		{
			rotationY += mouseY * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	void Start ()
	{
		// Freezing rotation keeps physics from turning the body against the mouse.
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
