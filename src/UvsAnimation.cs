/*
 * Steps through a grid of size.x by size.y sprite-sheet cells, moving one cell every timeWait
 * seconds, left to right and then down a row. Start captures the mesh's original UVs, and takes
 * the material from a MeshRenderer or, failing that, a TrailRenderer. Each frame, Update advances
 * the cell and then applies it in one of three ways. It uses material tiling if byMaterial is set,
 * rewritten mesh UVs if only byMesh is set, and an offset-only shift if only guiByMaterial is set.
 */
using UnityEngine;

public class UvsAnimation : MonoBehaviour {

    private Mesh mesh;
    private Material mat;
    private float time;
    /// <summary>
    /// Original UVs are captured only when a MeshFilter exists, so byMesh needs one.
    /// </summary>
    private Vector2[] startUvs;

    public float timeWait;
    public bool byMesh;
    public bool byMaterial;
    public bool guiByMaterial;

    private Vector2 actualFrame = new Vector2(0f, 0f);
    public Vector2 size = new Vector2(1f, 1f);
    public bool loop = true;

    void Start()
    {
        if (transform.GetComponent<MeshFilter>())
        {
            mesh = transform.GetComponent<MeshFilter>().mesh;
            startUvs = mesh.uv;
        }
        else
        {
            mesh = null;
        }
        time = 0f;
        if (!transform.GetComponent<MeshRenderer>())
        {
            if (transform.GetComponent<TrailRenderer>())
            {
                mat = transform.GetComponent<TrailRenderer>().material;
            }
            else
            {
                Debug.Log("ERRRORRRRRRRRRRRRRRRRRRRRRRR");
            }
        }
        else
        {
            mat = transform.GetComponent<MeshRenderer>().material;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // time is reset rather than carried over, so each cell lasts at least timeWait plus one
        // frame.
        if (time >= timeWait)
        {
            // With loop off, the tick after the last cell resets to cell 0,0 and deactivates the
            // object. For example, size (3,2) shows (0,0),(1,0),(2,0),(0,1),(1,1),(2,1) and then
            // stops.
            if (!loop && actualFrame.x + 1f == size.x && actualFrame.y + 1f == size.y)
            {
                actualFrame.x = actualFrame.y = 0f;
                gameObject.SetActive(false);
                return;
            }
            time = 0f;
            if (actualFrame.x + 1f == size.x)
            {
                actualFrame.x = 0f;
                // With loop on, leaving the last row wraps back to row 0.
                if (actualFrame.y + 1f == size.y && loop)
                {
                    actualFrame.y = 0f;
                }
                else
                {
                    actualFrame.y++;
                }
            }
            else
            {
                actualFrame.x++;
            }
        }
        else
        {
            time += Time.deltaTime;
        }

        if (byMaterial)
        {
            updateMaterialUVS();
        }
        else if (byMesh)
        {
            updateMeshUVs();
        }
        else if (guiByMaterial)
        {
            updateMaterialGUIquadUVS();
        }
    }

    void updateMeshUVs()
    {
        // Squeezes the original UVs into one cell; e.g. size (4,2), cell (1,0) maps u=1 to 0.5 and
        // rows count from the top so row 0 is the top.
        Vector2[] uvs = new Vector2[startUvs.Length];
        float frameWidth = 1f / size.x;
        float frameHeight = 1f / size.y;
        for (int i = 0; i < startUvs.Length; i++)
        {
            float u = startUvs[i].x / size.x + frameWidth * actualFrame.x;
            float v = startUvs[i].y / size.y + 1f - (frameHeight * actualFrame.y + frameHeight);
            uvs[i] = new Vector2(u, v);
        }
        mesh.uv = uvs;
    }

    void updateMaterialGUIquadUVS()
    {
        mat.mainTextureScale = new Vector2(1f, 1f);
        Vector2 offset = new Vector2();
        float frameWidth = 1f / size.x;
        float frameHeight = 1f / size.y;
        offset.x = frameWidth * actualFrame.x;
        // Keeps the full texture scale and only slides the offset by one cell.
        offset.y = 1f - (frameHeight * actualFrame.y + frameHeight);
        mat.mainTextureOffset = offset;
    }

    void updateMaterialUVS()
    {
        // Tiling shows one cell, and offset.y counts rows from the top. With size (4,2), row 0
        // gives offset.y 0.5 and row 1 gives 0.
        mat.mainTextureScale = new Vector2(1f / size.x, 1f / size.y);
        Vector2 offset = new Vector2();
        float frameWidth = 1f / size.x;
        float frameHeight = 1f / size.y;
        offset.x = frameWidth * actualFrame.x;
        offset.y = 1f - (frameHeight * actualFrame.y + frameHeight);
        mat.mainTextureOffset = offset;
    }
}
