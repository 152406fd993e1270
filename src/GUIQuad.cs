/*
 * Draws a textured quad as a screen-space GUI element and turns touches and mouse clicks on it
 * into presses on the parent ButtonScriptQuad. Start builds a four-vertex mesh and picks a GUI
 * camera from the scene name, the scroll flag, the root name's last character or a GUICamUsed on
 * the root. It then reads the starting UVs and texture size and runs one LateUpdate. Each
 * LateUpdate copies position, scale, fill amount, depth and alpha from the ButtonScriptQuad, sizes
 * the quad from its UV rectangle and texture, corrects for aspect ratio and places it through the
 * camera's viewport. Input is polled afterwards: multitouch buttons raycast every touch
 * themselves, while other buttons rely on Unity's mouse callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class GUIQuad : MonoBehaviour
{
	private Vector2 startInputPos;

	private float distanceFinalInput;

	private bool blockButton;

	public Camera guicam;

	/// <summary>
	/// Reference width-to-height ratio: LateUpdate clamps wider screens to it, and
	/// SetGUIElementPosition shrinks the quad on narrower ones.
	/// </summary>
	private float baseRatio = 1.77777779f;

	/// <summary>
	/// UVini and UVfin are the lower-left and upper-right corners of the shown texture region; when
	/// a ButtonScriptQuad exists, its actualUVs replace them on every layout pass.
	/// </summary>
	public Vector2 UVini;

	public Vector2 UVfin;

	public Vector2 position;

	public float alpha;

	private int depth;

	/// <summary>
	/// Scaled size in world units before aspect correction: UV extent times texture pixels times
	/// scaleFactor, recomputed each LateUpdate.
	/// </summary>
	private float originalWidth;

	private float originalHeight;

	/// <summary>
	/// Unscaled pixel size of the UV region, captured once in Start; only the fill shift in
	/// SetGUIElementPosition reads the width.
	/// </summary>
	private float originalWidth2;

	private float originalHeight2;

	public bool forceAlpha;

	public bool bUnilitColor;

	private ButtonScript bs;

	private ButtonScriptQuad bsq;

	/// <summary>
	/// Copied from bsq.num each frame; any value other than 1 shifts the quad along its own right
	/// axis.
	/// </summary>
	private float num;

	private float scaleFactor;

	private bool holdButton;

	private Texture texture;

	public bool adapt;

	private Vector3 inputPosition;

	public bool scrollElement;

	/// <summary>
	/// Single touch that last began on mobile; OnMouseUpAsButton measures the release distance from
	/// it.
	/// </summary>
	private Touch touch_save;

	/// <summary>
	/// Touch that selected this button in multitouch mode; only a touch with the same finger id
	/// releases it.
	/// </summary>
	private Touch touch_save_multitouch;

	/// <summary>
	/// Returns the size from the most recent layout pass, which is zero before the first one.
	/// </summary>
	public Vector2 getOriginalWH()
	{
		return new Vector2(originalWidth, originalHeight);
	}

	private void Start()
	{
		// The mesh must exist before the LateUpdate call at the end of Start writes its UVs.
		this.CreateMesh();
		this.bs = base.GetComponent<ButtonScript>();
		if (this.transform.parent.GetComponent<ButtonScriptQuad>())
		{
			this.bsq = this.transform.parent.GetComponent<ButtonScriptQuad>();
		}
		if (SceneManager.GetActiveScene().name.Equals("Multiplayer", StringComparison.OrdinalIgnoreCase))
		{
			// transform.root is already the topmost transform, so the loop stops once a root
			// equals its own root.
			Transform rootTransform = base.transform.root;
			bool searching = true;
			while (searching)
			{
				if (rootTransform.transform.root == rootTransform)
				{
					searching = false;
				}
				rootTransform = rootTransform.transform.root;
			}
			string rootName = rootTransform.name;
			// The last character selects a player camera. For example, "HUD SingleRace2" gives
			// base "HUD SingleRace" and index 2, which maps to "GUI Camera2". Roots whose base is
			// not one of the four listed names use "GUI Camera".
			string baseName = rootName.Substring(0, rootName.Length - 1);
			if (!(baseName == "HUD SingleRace") && !(baseName == "SpeedFX") && !(baseName == "321") && !(baseName == "Textos"))
			{
				this.guicam = GameObject.Find("GUI Camera").GetComponent<Camera>();
			}
			else
			{
				rootName = rootName.Substring(rootName.Length - 1, 1);
				// A final 'e' counts as index 1. Any other non-digit makes Convert.ToInt32 throw,
				// and an index outside 1–4 leaves guicam unchanged.
				if (rootName == "e")
				{
					rootName = "1";
				}
				int cameraIndex = Convert.ToInt32(rootName);
				switch (cameraIndex)
				{
				case 1:
					this.guicam = GameObject.Find("GUI Camera").GetComponent<Camera>();
					break;
				case 2:
					this.guicam = GameObject.Find("GUI Camera2").GetComponent<Camera>();
					break;
				case 3:
					this.guicam = GameObject.Find("GUI Camera3").GetComponent<Camera>();
					break;
				case 4:
					this.guicam = GameObject.Find("GUI Camera4").GetComponent<Camera>();
					break;
				}
			}
		}
		else if (this.scrollElement)
		{
			this.guicam = GameObject.FindGameObjectWithTag("ScrollCam").GetComponent<Camera>();
		}
		else
		{
			this.guicam = GameObject.Find("GUI Camera").GetComponent<Camera>();
		}
		// The normal-state UVs set the region whose pixel size is captured just below.
		if (this.bsq)
		{
			this.UVini = new Vector2(this.bsq.normalUVini.x, this.bsq.normalUVini.y);
			this.UVfin = new Vector2(this.bsq.normalUVfin.x, this.bsq.normalUVfin.y);
		}
		if (base.GetComponent<Renderer>().sharedMaterial != null && base.GetComponent<Renderer>().sharedMaterial.mainTexture)
		{
			this.texture = base.GetComponent<Renderer>().sharedMaterial.mainTexture;
			this.originalHeight2 = (this.UVfin.y - this.UVini.y) * (float)this.texture.height;
			this.originalWidth2 = (this.UVfin.x - this.UVini.x) * (float)this.texture.width;
		}
		// A GUICamUsed on the root overrides every camera choice made above.
		GUICamUsed camUsed = base.transform.root.GetComponent<GUICamUsed>();
		if (camUsed)
		{
			this.guicam = camUsed.GetCamera();
		}
		// scaleFactor is refreshed every LateUpdate, but holdButton is read only here.
		this.scaleFactor = this.bsq.scaleFactor;
		this.holdButton = this.bsq.holdingButton;
		// Runs one layout pass at once, so the quad is sized and placed before its first render.
		this.LateUpdate();
	}

	private void LateUpdate()
	{
		// Layout needs a textured material and a camera; otherwise this frame only looks for a
		// camera, and input handling below still runs.
		if (base.GetComponent<Renderer>().sharedMaterial != null && base.GetComponent<Renderer>().sharedMaterial.mainTexture && this.guicam != null)
		{
			this.position = this.bsq.realPos;
			this.num = this.bsq.num;
			this.scaleFactor = this.bsq.scaleFactor;
			Texture mainTexture = base.GetComponent<Renderer>().sharedMaterial.mainTexture;
			this.originalHeight = (this.UVfin.y - this.UVini.y) * (float)mainTexture.height * this.scaleFactor;
			this.originalWidth = (this.UVfin.x - this.UVini.x) * (float)mainTexture.width * this.scaleFactor;
			// The ratio is capped at baseRatio. On a 4:3 screen it is about 1.333, so fitToScreen
			// multiplies height by 1.7778 / 1.333 ≈ 1.333; on wider screens the factor is 1.
			float screenRatio = (float)Screen.width / (float)Screen.height;
			if (screenRatio > this.baseRatio)
			{
				screenRatio = this.baseRatio;
			}
			if (this.bsq.fitToScreen)
			{
				if (this.baseRatio >= screenRatio)
				{
					this.originalHeight *= this.baseRatio / screenRatio;
				}
				else
				{
					this.originalWidth *= screenRatio / this.baseRatio;
				}
			}
			// Depth and alpha come from the ButtonScriptQuad when there is one, otherwise from a
			// ButtonScript on this object.
			if (this.bsq)
			{
				this.depth = this.bsq.depth;
				this.alpha = this.bsq.alpha;
			}
			else
			{
				this.depth = this.bs.depth;
				this.alpha = this.bs.alpha;
			}
			this.SetGUIElementPosition();
		}
		else
		{
			// Retries the camera lookup so layout can resume on a later frame.
			GUICamUsed camUsed = base.transform.root.GetComponent<GUICamUsed>();
			if (camUsed)
			{
				this.guicam = camUsed.GetCamera();
			}
			else
			{
				this.guicam = GameObject.Find("GUI Camera").GetComponent<Camera>();
			}
		}
		this.updateInput();
		if (this.bsq.multitouch)
		{
			this.EvaluateMultiTouch();
		}
	}

	private void SetGUIElementPosition()
	{
		// actualUVs packs the lower-left corner in x,y and the upper-right corner in z,w.
		if (this.bsq)
		{
			this.UVini = new Vector2(this.bsq.actualUVs.x, this.bsq.actualUVs.y);
			this.UVfin = new Vector2(this.bsq.actualUVs.z, this.bsq.actualUVs.w);
		}
		// This order matches CreateMesh's vertices: lower-left, upper-right, lower-right,
		// upper-left.
		Vector2[] uv = new Vector2[]
		{
			new Vector2(this.UVini.x, this.UVini.y),
			new Vector2(this.UVfin.x, this.UVfin.y),
			new Vector2(this.UVfin.x, this.UVini.y),
			new Vector2(this.UVini.x, this.UVfin.y)
		};
		MeshFilter meshFilter = base.transform.GetComponent<MeshFilter>();
		meshFilter.mesh.uv = uv;
		// Alpha is written only with forceAlpha or bUnilitColor and only if the material has
		// _Color; reading Renderer.material gives this renderer its own material instance.
		if (this.forceAlpha || this.bUnilitColor)
		{
			Color color = new Color(1f, 1f, 1f, this.alpha);
			if (base.GetComponent<Renderer>().material.HasProperty("_Color"))
			{
				color = base.GetComponent<Renderer>().material.color;
				color.a = this.alpha;
				base.GetComponent<Renderer>().material.color = color;
			}
		}
		// Narrower screens shrink the quad by screenRatio / baseRatio. On 4:3 that is about 0.75,
		// so a width of 200 becomes 150.
		float screenRatio = (float)Screen.width / (float)Screen.height;
		float ratioScale = 1f;
		if (this.baseRatio > screenRatio)
		{
			ratioScale = screenRatio / this.baseRatio;
		}
		Vector3 localScale = base.transform.localScale;
		localScale.x = this.originalWidth * ratioScale;
		localScale.y = this.originalHeight * ratioScale;
		base.transform.localScale = localScale;
		float angle;
		if (this.bsq)
		{
			angle = this.bsq.angle;
		}
		else
		{
			angle = base.GetComponent<ButtonScript>().angle;
		}
		Vector3 viewportPos = new Vector3(this.position.x, this.position.y, 0f);
		if (this.bsq && this.bsq.Align != alignEnum.NoAlign)
		{
			// At ±90 degrees the quad's width lies along the screen's height, so the width is used
			// as the vertical extent.
			float size;
			if (Mathf.Abs(angle) == 90f)
			{
				size = Mathf.Abs(this.originalWidth);
			}
			else
			{
				size = Mathf.Abs(this.originalHeight);
			}
			// Top- or bottom-aligned elements move toward their edge. With ratioScale 0.75 and
			// size 100, margin is 0.125 and offset is 100 × 0.125 / 720 ≈ 0.017 viewport units.
			float margin = (1f - ratioScale) / 2f;
			float offset = size * margin / 720f;
			if (this.bsq.Align == alignEnum.AlignTop)
			{
				viewportPos.y += offset;
			}
			else if (this.bsq.Align == alignEnum.AlignBottom)
			{
				viewportPos.y -= offset;
			}
		}
		viewportPos = this.guicam.ViewportToWorldPoint(viewportPos);
		// The converted point's z is replaced by depth.
		viewportPos.z = (float)this.depth;
		// Resetting the rotation before Rotate stops the angle from accumulating across frames.
		base.transform.rotation = default(Quaternion);
		base.transform.Rotate(new Vector3(0f, 0f, -1f), angle);
		// With num 0.5, originalWidth2 200 and scaleFactor 1, shift is 0.5 × 200 / 2 × 1 − 1 = 49,
		// and the quad moves 49 × ratioScale against its right axis.
		float shift = (1f - this.num) * this.originalWidth2 / 2f * this.scaleFactor - 1f;
		if (this.num != 1f)
		{
			viewportPos -= base.transform.right * shift * ratioScale;
		}
		base.transform.position = viewportPos;
	}

	private void CreateMesh()
	{
		Mesh mesh = new Mesh();
		mesh.name = base.gameObject.name;
		// A unit quad centred on the origin, so localScale gives its size in world units.
		Vector3[] vertices = new Vector3[]
		{
			new Vector3(-0.5f, -0.5f, 0f),
			new Vector3(0.5f, 0.5f, 0f),
			new Vector3(0.5f, -0.5f, 0f),
			new Vector3(-0.5f, 0.5f, 0f)
		};
		Vector2[] uv = new Vector2[]
		{
			new Vector2(1f, 1f),
			new Vector2(1f, 0f),
			new Vector2(0f, 1f),
			new Vector2(0f, 0f)
		};
		// Two triangles, 0-1-2 and 3-1-0, share the diagonal between vertices 0 and 1.
		int[] triangles = new int[]
		{
			0,
			1,
			2,
			3,
			1,
			0
		};
		mesh.vertices = vertices;
		// Each layout pass in SetGUIElementPosition replaces these UVs.
		mesh.uv = uv;
		mesh.triangles = triangles;
		base.GetComponent<MeshFilter>().mesh = mesh;
	}

	private void updateInput()
	{
		// Only on Android and iPhone, and only with exactly one touch, is a beginning touch
		// stored.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Input.touchCount == 1)
			{
				Touch touch = Input.touches[0];
				if (touch.phase == TouchPhase.Began)
				{
					this.touch_save = touch;
				}
			}
		}
	}

	private void EvaluateMultiTouch()
	{
		Touch[] touches = Input.touches;
		for (int i = 0; i < touches.Length; i++)
		{
			// For hold buttons, a touch that begins or moves onto the collider selects the button
			// and fires once, and the same finger ending or cancelling fires again and deselects.
			// Other buttons fire only when a touch begins.
			if (this.holdButton)
			{
				if (touches[i].phase == TouchPhase.Began || touches[i].phase == TouchPhase.Moved)
				{
					if (!this.bsq.isSelected)
					{
						// A raycast with zero direction returns the collider under the point.
						RaycastHit2D hit = Physics2D.Raycast(this.guicam.ScreenToWorldPoint(touches[i].position), Vector2.zero);
						if (hit.collider == base.GetComponent<Collider2D>())
						{
							this.bsq.buttonTouched();
							this.bsq.isSelected = true;
							this.touch_save_multitouch = touches[i];
						}
					}
				}
				else if (touches[i].phase == TouchPhase.Ended || touches[i].phase == TouchPhase.Canceled)
				{
					if (this.bsq.isSelected && this.touch_save_multitouch.fingerId == touches[i].fingerId)
					{
						this.bsq.buttonTouched();
						this.bsq.isSelected = false;
					}
				}
			}
			else if (touches[i].phase == TouchPhase.Began)
			{
				RaycastHit2D hit = Physics2D.Raycast(this.guicam.ScreenToWorldPoint(touches[i].position), Vector2.zero);
				if (hit.collider == base.GetComponent<Collider2D>())
				{
					this.bsq.buttonTouched();
					this.bsq.isSelected = true;
					this.touch_save_multitouch = touches[i];
				}
			}
		}
	}

	private void OnMouseUpAsButton()
	{
		if (!this.bsq.multitouch)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// A tap counts only if the release is within 5% of screen height of where the
				// touch began; on a 1080-pixel screen that means under 54 pixels.
				if (Vector3.Distance(this.touch_save.position, Input.mousePosition) / (float)Screen.height < 0.05f)
				{
					this.bsq.buttonTouched();
				}
			}
			else
			{
				this.bsq.buttonTouched();
			}
		}
	}

	private void OnMouseDown()
	{
		// Hold buttons fire when pressed; OnMouseExit fires again while selected, so dragging off
		// releases the hold.
		if (!this.bsq.multitouch && this.holdButton)
		{
			this.bsq.buttonTouched();
		}
	}

	private void OnMouseExit()
	{
		if (!this.bsq.multitouch && this.holdButton && this.bsq.isSelected)
		{
			this.bsq.buttonTouched();
		}
	}
}
