/*
 * Builds a horizontal strip of track buttons from groups of textures, then hands off to
 * ButtonScriptNewTracksSection and hides itself. Start makes one button per texture under this
 * object, each with closed, new and infinite icon children. The first button of a group also gets
 * a left-arrow child, and the last gets a right-arrow child. Buttons sit at initialPos plus
 * distBetween times their running index across all groups. gallerySize is clamped to the button
 * count and, with displacement, bounds the range Update walks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Galeria : MonoBehaviour
{
	/// <summary>
	/// One group of track textures; each texture becomes one button.
	/// </summary>
	[Serializable]
	public class ListTextures
	{
		public int numPieces;

		public List<Texture2D> Group = new List<Texture2D>();
	}

	public bool on;

	/// <summary>
	/// Count of buttons Update visits starting at displacement; Start clamps it to the number of
	/// buttons.
	/// </summary>
	public int gallerySize = 5;

	public GameObject baseButton;

	public GameObject baseLeft;

	public GameObject baseRight;

	public GameObject baseClosed;

	public GameObject baseInfinite;

	public GameObject baseNew;

	public Vector2 initialPos;

	private Rect rect;

	public int displacement;

	public float distBetween;

	public Texture2D baseLeftTexture;

	public Texture2D baseRightTexture;

	public Texture2D baseClosedTexture;

	public Texture2D baseNewTexture;

	public Texture2D baseInfiniteTexture;

	public List<ListTextures> TrackTextures;

	/// <summary>
	/// Filled by Start in creation order, group by group.
	/// </summary>
	public List<GameObject> TrackButtons;

	private void Start()
	{
		// Counts buttons across all groups so positions continue between groups; two groups of
		// three give indices 0–5.
		int buttonIndex = 0;
		for (int i = 0; i < this.TrackTextures.Count; i++)
		{
			for (int j = 0; j < this.TrackTextures[i].Group.Count; j++)
			{
				GameObject trackButton = UnityEngine.Object.Instantiate(this.baseButton, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
				trackButton.transform.parent = base.transform;
				if (j == 0)
				{
					// The left arrow is built from the baseRight prefab and given the left
					// texture.
					GameObject leftArrow = UnityEngine.Object.Instantiate(this.baseRight, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
					leftArrow.transform.parent = trackButton.transform;
					// The chained assignment gives selected, hover, normalExtra and normal the
					// same texture; normal is set again two lines below.
					leftArrow.GetComponent<ButtonScript>().normal = (leftArrow.GetComponent<ButtonScript>().normalExtra = (leftArrow.GetComponent<ButtonScript>().hover = (leftArrow.GetComponent<ButtonScript>().selected = this.baseLeftTexture)));
					leftArrow.GetComponent<ButtonScript>().buttonType = 0;
					leftArrow.GetComponent<ButtonScript>().dadInfo = true;
					leftArrow.GetComponent<ButtonScript>().normal = this.baseLeftTexture;
				}
				// Every button gets these three icon children, each with all states set to its
				// texture, buttonType 0 and dadInfo on.
				GameObject closedIcon = UnityEngine.Object.Instantiate(this.baseClosed, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
				closedIcon.transform.parent = trackButton.transform;
				closedIcon.GetComponent<ButtonScript>().normal = (closedIcon.GetComponent<ButtonScript>().normalExtra = (closedIcon.GetComponent<ButtonScript>().hover = (closedIcon.GetComponent<ButtonScript>().selected = this.baseClosedTexture)));
				closedIcon.GetComponent<ButtonScript>().buttonType = 0;
				closedIcon.GetComponent<ButtonScript>().dadInfo = true;
				closedIcon.GetComponent<ButtonScript>().normal = this.baseClosedTexture;
				GameObject newIcon = UnityEngine.Object.Instantiate(this.baseNew, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
				newIcon.transform.parent = trackButton.transform;
				newIcon.GetComponent<ButtonScript>().normal = (newIcon.GetComponent<ButtonScript>().normalExtra = (newIcon.GetComponent<ButtonScript>().hover = (newIcon.GetComponent<ButtonScript>().selected = this.baseNewTexture)));
				newIcon.GetComponent<ButtonScript>().buttonType = 0;
				newIcon.GetComponent<ButtonScript>().dadInfo = true;
				newIcon.GetComponent<ButtonScript>().normal = this.baseNewTexture;
				GameObject infiniteIcon = UnityEngine.Object.Instantiate(this.baseInfinite, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
				infiniteIcon.transform.parent = trackButton.transform;
				infiniteIcon.GetComponent<ButtonScript>().normal = (infiniteIcon.GetComponent<ButtonScript>().normalExtra = (infiniteIcon.GetComponent<ButtonScript>().hover = (infiniteIcon.GetComponent<ButtonScript>().selected = this.baseInfiniteTexture)));
				infiniteIcon.GetComponent<ButtonScript>().buttonType = 0;
				infiniteIcon.GetComponent<ButtonScript>().dadInfo = true;
				infiniteIcon.GetComponent<ButtonScript>().normal = this.baseInfiniteTexture;
				// The track button uses its group texture for all states, buttonType 4, and takes
				// the texture's name as its object name.
				trackButton.GetComponent<ButtonScript>().normal = (trackButton.GetComponent<ButtonScript>().normalExtra = (trackButton.GetComponent<ButtonScript>().hover = (trackButton.GetComponent<ButtonScript>().selected = this.TrackTextures[i].Group[j])));
				// With initialPos (0.1, 0.5), distBetween 0.2 and index 3, the position is (0.7,
				// 0.5).
				trackButton.GetComponent<ButtonScript>().position = this.initialPos + new Vector2(this.distBetween, 0f) * (float)buttonIndex;
				trackButton.GetComponent<ButtonScript>().buttonType = 4;
				trackButton.GetComponent<ButtonScript>().normal = this.TrackTextures[i].Group[j];
				trackButton.name = this.TrackTextures[i].Group[j].name;
				this.TrackButtons.Add(trackButton);
				buttonIndex++;
				// A group with one texture gets both a left and a right arrow on the same button.
				if (j == this.TrackTextures[i].Group.Count - 1)
				{
					GameObject rightArrow = UnityEngine.Object.Instantiate(this.baseRight, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
					rightArrow.transform.parent = trackButton.transform;
					rightArrow.GetComponent<ButtonScript>().normal = (rightArrow.GetComponent<ButtonScript>().normalExtra = (rightArrow.GetComponent<ButtonScript>().hover = (rightArrow.GetComponent<ButtonScript>().selected = this.baseRightTexture)));
					rightArrow.GetComponent<ButtonScript>().buttonType = 0;
					rightArrow.GetComponent<ButtonScript>().dadInfo = true;
					rightArrow.GetComponent<ButtonScript>().normal = this.baseRightTexture;
				}
			}
		}
		// With three buttons and gallerySize 5, gallerySize becomes 3.
		this.gallerySize = ((this.TrackButtons.Count < this.gallerySize) ? this.TrackButtons.Count : this.gallerySize);
		// Initialize runs after every button exists; deactivating right after leaves the gallery
		// hidden, and Update runs only once it is re-enabled.
		base.GetComponent<ButtonScriptNewTracksSection>().Initialize();
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		// displacement + gallerySize must not exceed TrackButtons.Count, or the indexer throws.
		for (int i = this.displacement; i < this.displacement + this.gallerySize; i++)
		{
			ButtonScript component = this.TrackButtons[i].GetComponent<ButtonScript>();
		}
	}

	private void enableButton(GameObject go, bool b)
	{
		go.GetComponent<ButtonScript>().enabled = b;
	}
}
