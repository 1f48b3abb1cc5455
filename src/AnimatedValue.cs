/*
 * Shows a number that eases toward each new target: SetValue tweens CurrentValue with DOTween, and
 * the label shows CurrentValue rounded, both right away and on every physics step.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;
using TMPro;

public class AnimatedValue : MonoBehaviour
{
	public TextMeshProUGUI label;


	public float AnimTime = 1.0f;
	public Ease Easing = Ease.OutSine;

	[Header ("Runtime")]
	public float Value;
	public float CurrentValue;
	public Tweener AnimationTweener;
	public bool Started;

	void Start () 
	{
		
	}

	void FixedUpdate()
	{
		label.text = Mathf.RoundToInt (CurrentValue).ToString ();
	}
	
	public void SetValue(float _Value)
	{
		// On the first call CurrentValue takes the stored Value, so the first animation starts
		// from that value.
		if (!Started)
		{
			CurrentValue = Value;
			Started = true;
		}
		
		if (Value != _Value)
		{
			Value = _Value;

			// Stops any running tween so only one tween writes CurrentValue. The new tween starts
			// where the old one stopped: 10→50 cut off at 30, then SetValue(0), runs 30→0.
			AnimationTweener.Kill ();
			
			if (CurrentValue != Value)
			{
				AnimationTweener = DOTween.To (() => 
				{	
					return CurrentValue; 
					
				}, x => CurrentValue = x, 
				Value, AnimTime).SetEase (Easing);
			}
		}
		
		label.text =  Mathf.RoundToInt (CurrentValue).ToString ();
	}
}
