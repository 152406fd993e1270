/*
 * Each frame reads the selected ship's ShipBarsConfiguration and, depending on this object's name,
 * writes a turbo value into bar 0 and a base value into bar 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarrasSeleccionNaves : MonoBehaviour {

	public	int type;
	public List<ButtonScriptQuad> barras;
	float	newBarra1,
			newBarra2;

	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		ShipBarsConfiguration SBC = NaveSelectionManager.Instance.naveSelected.GetComponent<ShipBarsConfiguration>();
		
		if (gameObject.name == "Velocity")
		{
			// Dividing by 20 scales a stat to a bar value; for example, MaxSpeed 10 gives 0.5.
			newBarra2 = SBC.MaxSpeed / 20;
			newBarra1 = SBC.MaxSpeedTurbo / 20;
		}
		else if (gameObject.name == "Acceleration")
		{
			newBarra2 = SBC.Acceleration / 20;
			newBarra1 = SBC.AccelerationTurbo / 20;
		}
		else if (gameObject.name == "Handling") 
		{
			newBarra2 = SBC.Maneuverability / 20;
			// Handling has no turbo stat, so bar 0 is set to zero.
			newBarra1 = 0;
		}
		
		barras[0].num = newBarra1;
		barras[1].num = newBarra2;
	}
}
