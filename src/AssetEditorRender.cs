/*
 * Switches the material shaders of this object, or of the objects listed by a SkinSelector or
 * AssetsGroup on it, to variants named with an "_Editor" suffix, then fades their "_Transp"
 * property each frame. Awake builds the target list and swaps the shaders once. Update fades only
 * if every lookup found a shader. The value eases toward 0.4 while any circuit track's mesh bounds
 * lie fully inside this object's MeshCollider or BoxCollider bounds, and back toward 1 otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetEditorRender : MonoBehaviour
{
    public bool fadeInEditor;
    /// <summary>
    /// Current "_Transp" value shared by all targets; it starts fully at 1 and is eased by
    /// SetAlphaEditor.
    /// </summary>
    private float alphaValEditor = 1;
    /// <summary>
    /// Objects whose materials are swapped and faded; filled once in SetShaderEditor and reused
    /// every frame.
    /// </summary>
    private List<GameObject> gameObjects;
    private bool group = false;

    void Awake()
    {
        //Cambiamos el tag a Untagged pq sino el Icecontroller se comporta extraño y hace la transparencia fea.
        gameObject.tag = "Untagged";

        SetShaderEditor();
    }

    /// <summary>
    /// Sources are tried in a fixed priority: the SkinSelector list, then the AssetsGroup list,
    /// then this object alone. Each found shader sets fadeInEditor to true. The first missing one
    /// sets it false and returns, so the objects after it keep their shader and Update stops
    /// fading.
    /// </summary>
    void SetShaderEditor()
    {
        SkinSelector ss = transform.GetComponent<SkinSelector>();
        AssetsGroup ag = transform.GetComponent<AssetsGroup>();
        if (ss)
        {
            gameObjects = new List<GameObject>(ss.skinsToChange);
        }
        else if (ag)
        {
            gameObjects = new List<GameObject>(ag.group);
            group = true;
        }
        else
        {
            gameObjects = new List<GameObject>();
            gameObjects.Add(gameObject);
        }

        foreach (GameObject go in gameObjects)
        {
            Material mat = go.GetComponent<Renderer>().material;
            string nameShader = mat.shader.name;

            // A name that already contains "_Editor" is looked up unchanged, so a material already
            // on an editor shader does not get the suffix twice.
            if (!nameShader.Contains("_Editor"))
            {
                nameShader = nameShader + "_Editor";
            }

            Shader shader = Shader.Find(nameShader);
            if (shader)
            {
                mat.shader = shader;
                fadeInEditor = true;
                go.tag = "Untagged";
            }
            else
            {
                fadeInEditor = false;
                return;
            }
        }
    }

    void Update()
    {
        if (fadeInEditor)
        {
            SetAlphaEditor();
        }
    }

    private void SetAlphaEditor()
    {
        TracksManager tk = TracksManager.Instance;

        MeshCollider mcCol;
        BoxCollider boxCol;
        Bounds b;
        bool b1 = false;

        //Si es MeshCollider
        if (GetComponent<MeshCollider>())
        {
            b1 = true;
            mcCol = GetComponent<MeshCollider>();
            b = mcCol.bounds;
        }
        //Si es BoxCollider
        else if (GetComponent<BoxCollider>())
        {
            b1 = true;
            boxCol = GetComponent<BoxCollider>();
            b = boxCol.bounds;
        }
        else
        {
            return;
        }

        bool active = false;
        // Setting i to Count ends the loop at the first track found inside. Every track object
        // must carry a MeshCollider.
        for (int i = 0; i < tk.circuit_tracks.Count; i++)
        {
            GameObject goInside = tk.circuit_tracks[i].getObj();
            MeshCollider mcInside = goInside.GetComponent<MeshCollider>();
            if (b.Contains(mcInside.bounds.min) && b.Contains(mcInside.bounds.max))
            {
                active = true;
                i = tk.circuit_tracks.Count;
            }
        }

        if (active)
        {
            // The Lerp factor is the frame time, so the value eases exponentially. At 60 fps,
            // starting from 1, one frame gives about 1 - 0.6 × 0.0167 ≈ 0.99.
            alphaValEditor = Mathf.Lerp(alphaValEditor, .4f, Time.deltaTime);
        }
        else
        {
            alphaValEditor = Mathf.Lerp(alphaValEditor, 1, Time.deltaTime);
        }

        foreach (GameObject go in gameObjects)
        {
            Material mat = go.GetComponent<Renderer>().material;
            mat.SetFloat("_Transp", alphaValEditor);
        }
    }
}
