/*
 * Copies the player name from UserInfoManager into this object's TextMesh every frame, in upper
 * case when Upper is set.
 */
using UnityEngine;

public class UserName : MonoBehaviour
{
	private TextMesh text;
	public bool Upper;

	void Start ()
	{
		text = GetComponent<TextMesh>();
		text.text = UserInfoManager.Instance.GetPlayerName();	
	}
	
	void Update ()
	{
		string player_name = UserInfoManager.Instance.GetPlayerName();

		if(Upper)
			player_name = player_name.ToUpper ();

		text.text = player_name;
	}
}
