/*
 * Cycles the mesh's UVs through a list of rectangles. It moves to the next entry once at least
 * velocity seconds have passed and wraps to the first after the last.
 */
using UnityEngine;
using System.Collections.Generic;

public class animateUVs : MonoBehaviour {

    /// <summary>
    /// The four UVs are written as (min), (max), (maxX,minY), (minX,maxY), so the mesh's vertices
    /// must follow that order.
    /// </summary>
    public List<Vector4> uvs;//x,y min..z,w max
    public float velocity;
    private MeshFilter mesh;
    public int actualUvs;
    private float timeLastChange;

	// Use this for initialization
	void Start () {
        mesh = GetComponent<MeshFilter>();
        Vector2[] uv = new Vector2[]{
                        new Vector2(uvs[0].x,uvs[0].y),
                        new Vector2(uvs[0].z,uvs[0].w),
                        new Vector2(uvs[0].z,uvs[0].y),
                        new Vector2(uvs[0].x,uvs[0].w)
                     };
        // MeshFilter.mesh gives this object its own mesh instance, so other objects sharing the
        // mesh keep their UVs.
        mesh.mesh.uv = uv;
	}
	
	// Update is called once per frame
	void LateUpdate () {
        if (timeLastChange >= velocity) {
            // With 3 entries the index goes 0, 1, 2, 0.
            actualUvs = actualUvs == uvs.Count - 1 ? 0 : actualUvs + 1;
            timeLastChange = 0;
        }
        Vector4 vec = uvs[actualUvs];
        Vector2[] uv = new Vector2[]{
                        new Vector2(vec.x,vec.y),
                        new Vector2(vec.z,vec.w),
                        new Vector2(vec.z,vec.y),
                        new Vector2(vec.x,vec.w)
                     };

        mesh.mesh.uv = uv;

        timeLastChange += Time.deltaTime;
	}

}
