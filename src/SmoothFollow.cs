using UnityEngine;

// This camera smoothes out rotation around the y-axis and height.
// Horizontal Distance to the target is always fixed.

// There are many different ways to smooth the rotation but doing it this way gives you a lot of control over how the camera behaves.

// For every of those smoothed values we calculate the wanted value and the current value.
// Then we smooth it using the Lerp function.
// Then we apply the smoothed values to the transform's position.

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{

// The target we are following
public Transform target;
// The distance in the x-z plane to the target
public float distance=10.0f;
// the height we want the camera to be above the target
public float height=5.0f;

// How much we damp the height and the rotation
public float heightDamping=2.0f;
public float rotationDamping=3.0f;

public void SetDist(){
distance=1;
}

/// <summary>
/// LateUpdate runs after the target has moved this frame, so the camera does not lag a frame
/// behind.
/// </summary>
void LateUpdate () {
// Early out if we don't have a target

if (!target)
return;

// Calculate the current rotation angles
var wantedRotationAngle = target.eulerAngles.y;
var wantedHeight = target.position.y + height;

var currentRotationAngle = transform.eulerAngles.y;
var currentHeight = transform.position.y;

// Damp the rotation around the y-axis
currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.smoothDeltaTime*0.5f);

// Damp the height
currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

// Convert the angle into a rotation
var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

// Set the position of the camera on the x-z plane to:
// distance meters behind the target
transform.position = target.position;
// The camera always stays at a fixed horizontal distance; only yaw and height are smoothed.
transform.position -= currentRotation * Vector3.forward * distance;

// Set the height of the camera
transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

// Always look at the target
transform.LookAt (target);
}
}
