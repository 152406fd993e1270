/*
 * Each frame, syncs child overlays of a gallery button: the closed overlay's graphic is the
 * inverse of bClosed, the infinite overlay's graphic shows whenever the button has text, and the
 * new-unlock child follows whether this object's name is a newly unlocked track.
 */
using UnityEngine;

public class ButtonScriptClosedGallery : MonoBehaviour
{

	public bool bClosed;
	private ButtonScript bs;
	private ButtonScript bsClosed;
	private ButtonScript bsInfinite;
	private GameObject bsNew;
    // Use this for initialization
    void Start()
    {
		bs = GetComponent<ButtonScript>();
		bsClosed = transform.FindChild("GalleryButtonClosed(Clone)").GetComponent<ButtonScript>();
		bsInfinite = transform.FindChild("GalleryButtonInfinite(Clone)").GetComponent<ButtonScript>();
		bsNew = transform.FindChild("GalleryButtonNew(Clone)").gameObject;
    }

    void Update()
    {

		if (bClosed)
		{
			bsClosed.graphic = false;
		}
		else
		{
			bsClosed.graphic = true;
		}

		Vector2 modded =  bsInfinite.position;
		
		
		if (bs.text != string.Empty)
		{
			bsInfinite.graphic = true;

		}else{
			bsInfinite.graphic = false;
		}



		if (NewUnlockManager.Instance.getNewUnlockedTrack(this.name))
		{
			// The parent section is told only when the icon turns on, not on every frame it stays
			// on.
			if(!bsNew.activeSelf)
			{
				bsNew.SetActive(true);
				this.transform.parent.GetComponent<ButtonScriptNewTracksSection>().updateNewUnlockIcon();
			}
		}
		else
		{
			if(bsNew.activeSelf)
			{
				bsNew.SetActive(false);
			}
		}
    }
}
