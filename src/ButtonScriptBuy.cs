/*
 * Holds purchase settings in what, howMuch and b; Start and Update are empty.
 */
using UnityEngine;

public class ButtonScriptBuy : MonoBehaviour
{
		public string what = "coins";
		public int howMuch;
		public bool b;
	
	
		void Start ()
		{
			
		}
	
		void Update ()
		{

		}
}
