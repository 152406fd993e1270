/*
 * Centers a camera target on the mean position of the auto triggers, starts zoom midway between
 * its limits and clamps zoom steps to them, then optionally adds a gentle cosine sway each frame
 * after the base update.
 */
using UnityEngine;

public class SlotViewCamera:EditorCamera{
	public Vector3 target_position;
	public bool animated;
	
	void Start(){
		int triggersLength = TriggersManager.Instance.getAutoTriggersSize();

		// With no auto triggers, target_position keeps its serialized value and the division by
		// zero is skipped.
		if(triggersLength >0){
			target_position = Vector3.zero;
			for(int i=0;i<triggersLength;i++){
				target_position += TriggersManager.Instance.getAutoTrigger(i).transform.position;
			}
			target_position/=triggersLength;
		}
		distance = (min_distance_zoom + max_distance_zoom)/2f;
	}

	public override Vector3 updateTarget(){
		Vector3 target = target_position + Vector3.forward * zOffset + Vector3.right * xOffset + Vector3.up* yOffset;
		return target;
	}

	public override void updateDistance(float val){
		distance = Mathf.Clamp(distance + val, min_distance_zoom, max_distance_zoom);
	}

	public override void Update(){
		base.Update();
		UpdateCam();
	}

	public void UpdateCam(){
		if(animated){
			// Two cosines at different rates (0.7 and 0.5) give small angle offsets of at most
			// 0.02 and 0.035.
			updateAngles(Mathf.Cos(Time.time * 0.7f)* 0.02f,Mathf.Cos(Time.time * 0.5f)* 0.035f);
		}
	}
}
