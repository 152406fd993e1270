using UnityEngine;

public class TransformEqual : MonoBehaviour
{
	public Transform newTransform;
	
	// Update is called once per frame
	void Update () 
	{
		// Unity's overloaded bool test is false both when no target is assigned and when the
		// target has been destroyed, so nothing is copied in either case.
		if(newTransform)//compruebo que el target ha sido asignado desde el editor
		{
			//Le asigno la posicion y rotacion al actual en cada update para mantnerlo actualizado
			transform.position = newTransform .position ;
            transform.rotation = newTransform.rotation ;
		}
	}
}
