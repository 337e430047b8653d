// Replacement for the bl_CameraOrbit camera script: while enabled it circles the camera around Target.
using UnityEngine;

public class bl_CameraOrbit : MonoBehaviour
{
	public Transform Target;
	public float Distance = 8f;
	public float Height = 2f;
	public float Speed = 10f;
	float angle;

	void LateUpdate()
	{
		if (!Target)
			return;
		angle += Speed * Time.deltaTime;
		transform.position = Target.position + Quaternion.Euler(0, angle, 0) * new Vector3(0, Height, -Distance);
		transform.LookAt(Target);
	}
}
