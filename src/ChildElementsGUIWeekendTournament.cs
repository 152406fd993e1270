using UnityEngine;

/// <summary>
/// Se encarga de activar la nave especificada en el array por otro script desde la instancia
/// </summary>
public class ChildElementsGUIWeekendTournament : MonoBehaviour {
	//array de ships
	public Transform[] childElements;

	//activar nave
	public void ActivateElement(int pos){
		// Every element is hidden first, so at most one stays visible. A negative pos leaves all
		// of them hidden, and pos must be below childElements.Length.
		ResetElements();
		if(pos>=0)
			childElements[pos].gameObject.SetActive(true);

	}

	//desactivar
	public void ResetElements(){
		for(int i = 0; i < childElements.Length; ++i){
			childElements[i].gameObject.SetActive(false);
		}
	}
}
