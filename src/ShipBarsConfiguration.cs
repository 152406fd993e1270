/*
 * Holds integer ship stat values that are set on the component.
 */
using UnityEngine;

public class ShipBarsConfiguration : MonoBehaviour {
	public int MaxSpeed;
	public int MaxSpeedTurbo;
	public int Acceleration;
	public int AccelerationTurbo;
	public int Maneuverability;
	
}
