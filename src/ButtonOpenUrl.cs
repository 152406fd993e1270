/*
 * Stores a single public url string and defines no behaviour.
 */
using UnityEngine;

public class ButtonOpenUrl : MonoBehaviour
{
		public string url = "http://www.google.es";
}
