/*
 * Shows and animates a pointing hand while a plane is bought. A "PlaneBuyHand" message shows or
 * hides it and "FinishBuyPlane" hides it; hiding also pauses every tween of the attached HOTween
 * component.
 */
using UnityEngine;

public class PlaneBuyWizard2 : MonoSingleton<PlaneBuyWizard2> {
	public Transform myTransform;
	public PackedSprite hand;
	public HOTweenComponent tween;
	private void Awake(){
		// The hand is taken from this object's own sprite and starts hidden.
		hand = GetComponent<PackedSprite>();
		myTransform = transform;
		Messenger<bool>.AddListener("PlaneBuyHand",PlaneBuyHand);
		Messenger.AddListener("FinishBuyPlane",FinishBuyPlane);
		hand.Hide(true);
	}
	
	private void OnDestroy(){
		Messenger<bool>.RemoveListener("PlaneBuyHand",PlaneBuyHand);
		Messenger.RemoveListener("FinishBuyPlane",FinishBuyPlane);
	}
	
	private void PlaneBuyHand(bool show){
		MoveFinger(!show);
	}
	
	private void MoveFinger(bool pause){
		hand.Hide(pause);
		if(pause){
			foreach(Holoville.HOTween.Tweener t in tween.generatedTweeners){
				t.Pause();	
			}
		}else{
			foreach(Holoville.HOTween.Tweener t in tween.generatedTweeners){
				t.Play();	
			}
		}
	}

	private void FinishBuyPlane(){
		MoveFinger(true);
	}		
}
