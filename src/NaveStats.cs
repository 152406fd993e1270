using UnityEngine;
[System.Serializable]
public class NaveStats : MonoBehaviour {

	/// <summary>
	/// Display name read by the hangar label.
	/// </summary>
	public string name;
	public float maxSpeed; //velocidad maxima. se debe igualar a velocityMax
	public float maxSpeedTurboFactor;
	public float aceleration; //aceleracion
	public float acelerationTurboFactor;
	public float deceleration; //velocidad de frenado de la aceleración
	public float brakeMultiply; //freno: multiplica por la deceleración
	/// <summary>
	/// Must stay non-zero, since the speed is divided by it on wall hits.
	/// </summary>
	public float collisionPunishment; //divide la velocidad actual por este número al chocar contra un muro
	public float acelerationBackwardsMultiply = 0.35f; //acceleración hacia detrás
	public float max_rotation_factor; //velocidad de rotación a velocidad máxima
	public float min_rotation_factor; //velocidad de rotación a velocidad mínima
	public float z_rotation_factor; //velocidad de rotación de las alas
	public float z_rotation_inertia; //retardo en la rotación de las alas

	//estabilidad en el aire
	public float rotateAir = 30;
	public float rotateAir2 = 250;

	public float turboLandForce = 500;
}
