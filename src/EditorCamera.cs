using UnityEngine;

/// <summary>
/// Orbit camera: it looks at a target point from distance, turned by verticalAngle and
/// horizontalAngle. Touch gestures turn it with updateAngles and zoom it with updateDistance;
/// the cosmorama, slot view, daily challenge and slot cameras derive from it.
/// </summary>
public class EditorCamera : MonoBehaviour
{
	public float distance = 10f;
	public float min_distance_zoom = 5f;
	public float max_distance_zoom = 50f;

	public float verticalAngle = 20f;
	public float horizontalAngle = 0f;
	public float min_vertical = -10f;
	public float max_vertical = 80f;

	// Offsets of the looked-at point along the target's right, up and forward axes.
	public float xOffset, yOffset, zOffset;
	// Extra displacement along the same axes (swipes move despX across the worlds).
	public float despX, despY, despZ;

	public Vector3 target;
	public Vector3 targetForward = Vector3.forward;
	public Vector3 targetRight = Vector3.right;
	public Vector3 targetUp = Vector3.up;

	/// <summary>
	/// Takes the transform's position and axes; later moves of the transform are not followed.
	/// </summary>
	public void SetTarget(Transform t)
	{
		target = t.position;
		targetForward = t.forward;
		targetRight = t.right;
		targetUp = t.up;
	}

	/// <summary>
	/// Adds v degrees to the vertical angle, kept between min_vertical and max_vertical, and h
	/// degrees to the horizontal one.
	/// </summary>
	public void updateAngles(float v, float h)
	{
		verticalAngle = Mathf.Clamp(verticalAngle + v, min_vertical, max_vertical);
		horizontalAngle += h;
	}

	public virtual void updateDistance(float d)
	{
		distance = Mathf.Clamp(distance + d, min_distance_zoom, max_distance_zoom);
	}

	public virtual Vector3 updateTarget()
	{
		return target + targetRight * (xOffset + despX) + targetUp * (yOffset + despY) + targetForward * (zOffset + despZ);
	}

	public virtual void Update()
	{
		Vector3 lookAt = updateTarget();
		Quaternion rot = Quaternion.Euler(verticalAngle, horizontalAngle, 0);
		transform.position = lookAt + rot * new Vector3(0, 0, -distance);
		transform.rotation = Quaternion.LookRotation(lookAt - transform.position, Vector3.up);
	}
}
