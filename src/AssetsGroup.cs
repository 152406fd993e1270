using UnityEngine;
using System.Collections.Generic;

/*! \brief Assets group class.
 * 
 * */
public class AssetsGroup : MonoBehaviour {

	/*! list of aseets contained in this group */
	public List<GameObject> group;

}
