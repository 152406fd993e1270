/*
 * Inspector-set references and strings describing a ship or skin item.
 */
using UnityEngine;

public class GetItInfo : MonoBehaviour
{
	public ButtonScriptQuad buttonNave;

	public ButtonScriptQuad buttonSkin;

	public string what = "skin";

	public string nave = "0";

	public string skin = "0";
}
