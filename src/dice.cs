/*
 * Shows at most one child picture from variants by name, over an Image background that Start hides
 * and caches. SetDrop flickers random pictures before settling on the requested one. ZoomDrop
 * pulses the scale, FlyAnimalToPlace sends a fading, shrinking copy of the shown picture to a
 * point, and HideDrop clears everything. Timings scale with varsGlob.animationSpeedModifier.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;

public class dice : MonoBehaviour {

	private Image backImage;

	public List<Transform> variants = new List<Transform>();
	public List<int> uses = new List<int>();

	void Start () {
		backImage = GetComponent<Image>();
		backImage.enabled = false;
		for(int i=0;i<variants.Count; i++)
			variants[i].gameObject.SetActive(false);
	}

	public IEnumerator SetDrop (string _id){

		// Starts as the die's own transform, so the first random pick is never rejected as a
		// repeat.
		Transform lastVariant = transform;
		backImage.enabled = true;
		for (int i=0; i < 7; i++) {
			int randomId = UnityEngine.Random.Range (0, variants.Count);
			if ( variants[randomId] != lastVariant ){
				// Seven random frames are shown. A pick equal to the previous frame is rerolled,
				// and so is the result on the seventh frame, so the final reveal always changes
				// the picture.
				if (variants[randomId].name != _id || i != 6){
					lastVariant = variants[randomId];
					ShowCreature (lastVariant.name);
					yield return new WaitForSeconds (0.057f * varsGlob.animationSpeedModifier);
				}else
					i--;
			}else
				i--;

		}
		ShowCreature (_id);

		yield break;
	}

	public void ShowCreature (string _id){
		for(int i=0;i<variants.Count; i++)
			variants[i].gameObject.SetActive(variants[i].name==_id);
	}

	public void HideDrop(){
		backImage.enabled = false;
		for(int i=0;i<variants.Count; i++)
			variants[i].gameObject.SetActive(false);
	}

	public IEnumerator ZoomDrop (){

		Vector3 currentScale = transform.localScale;
		float exScale = 0.2f;
		// With modifier 1, 10 steps of 0.02 grow the scale by 0.2 over 0.2 s, then the same steps
		// shrink it back.
		int steps = (int)(10f * varsGlob.animationSpeedModifier);
		float oneSideScaleTime = 0.2f * varsGlob.animationSpeedModifier;
		Vector3 addedScale = new Vector3 (exScale/steps, exScale/steps, 0);

		for (int i=0; i <steps; i++) {
			transform.localScale += addedScale;
			yield return new WaitForSeconds (oneSideScaleTime/steps);
		}

		for (int i=0; i <steps; i++) {
			transform.localScale -= addedScale;
			yield return new WaitForSeconds (oneSideScaleTime/steps);
		}

		yield break;
	}

	public IEnumerator FlyAnimalToPlace (Vector3 place){
		int _id = 0;
		for (int i = 0; i < variants.Count; i++) {
			if (variants[i].gameObject.activeSelf) {
				_id = i;
				break;
			}
		}
		GameObject flyObj = Instantiate (variants [_id].gameObject, variants [_id].position, variants [_id].rotation, variants [_id].parent);
		Image flyImage = flyObj.GetComponent<Image> ();
		RectTransform flyRect = flyObj.GetComponent<RectTransform> ();
		// Alpha drops 0.5 at once and another 0.5 over the steps, so an opaque copy ends fully
		// transparent.
		flyImage.color += new Color (0, 0, 0, -0.5f);
		float _timer = 0.8f * varsGlob.animationSpeedModifier;
		int steps = (int)(30f * varsGlob.animationSpeedModifier);

		// The per-step moves add up to distance / _timer. At modifier 1 that is 1.25 times the
		// distance, and MoveTowards stops at place.
		float speed = Vector3.Distance (place, flyObj.transform.position) / _timer;

		float startScale = flyObj.transform.localScale.x;

		float _scale = flyObj.transform.localScale.x;

		for (int i=0; i < steps; i++) {
			yield return new WaitForSeconds (_timer/steps);

			flyImage.color += new Color (0, 0, 0, -0.5f/steps);

			flyRect.position = Vector3.MoveTowards (flyRect.position, place, speed/steps); 

			_scale -= startScale / steps;
			flyObj.transform.localScale = new Vector3 (_scale, _scale, _scale);

		}
		yield return new WaitForSeconds (_timer/steps);
		Destroy (flyObj);
		yield break;
	}
}
