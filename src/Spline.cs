/*
 * Stores splines, each a list of points flagged as ground or not. AddSpline records the index of
 * each non-ground spline as it is appended. The other methods use those indexes to pick a random
 * non-ground spline or to test an index. ClearSplines empties both lists together so the indexes
 * stay consistent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class _spline
{
		public bool ground;
        public List<Vector3> point_list = new List<Vector3>();
}

public class Spline : MonoBehaviour {

	public List<_spline> splines = new List<_spline>();
	public List<int> nogroundIndxs = new List<int>();
	
	/// <summary>
	/// Returns 0 when no non-ground splines exist.
	/// </summary>
	public int GetIndexNoGround(){
			 if(nogroundIndxs.Count > 0)
		          return nogroundIndxs[UnityEngine.Random.Range(0,nogroundIndxs.Count)];
	     	  return 0;
	}
	
	/// <summary>
	/// Linear scan; any index not recorded as non-ground counts as ground.
	/// </summary>
	public bool isGroundSpline(int indx)
	{
		for(int s=0; s< nogroundIndxs.Count; s++)
		  {
				if(indx == nogroundIndxs[s])
					return false;
		  }
		return true;
	}
	
    public void AddSpline(_spline s) {
        if (splines.Count > 0)
        {
            // Only the last spline is compared. A size mismatch is logged, but the spline is still
            // added.
            if (splines[splines.Count - 1].point_list.Count != s.point_list.Count)
            {
                Debug.LogError("ERROR: El track " + this.transform.name + " tiene splines de diferentes tamaños");
            }
        }

        splines.Add(s);
		// After the Add, Count-1 is the new spline's index.
		if(s.ground == false)
			nogroundIndxs.Add(splines.Count-1);

    }
    public void ClearSplines() { splines.Clear(); nogroundIndxs.Clear(); }
    public List<_spline> GetSplines() { return splines; }

}
