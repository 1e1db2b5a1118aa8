/*
 * Stores the chosen stand and fires the Animator trigger of the same name for it.
 */
using UnityEngine;

public class KingTowerAnimator : MonoBehaviour {
	
	private Animator anim;

	[SerializeField] private AnimatedStand animationStand;

	public AnimatedStand AnimationStand{
		
		get { return animationStand; }
		// The Animator is taken in Awake, so this setter needs Awake to have run first.
		set { 
			animationStand = value;

			switch (animationStand){
			case AnimatedStand.Idle:
				anim.SetTrigger ("Idle");
				break;
			case AnimatedStand.Walk:
				anim.SetTrigger ("Walk");
				break;
			case AnimatedStand.Attack:
				anim.SetTrigger ("Attack");
				break;
			case AnimatedStand.Taunt1:
				anim.SetTrigger ("Taunt1");
				break;
			case AnimatedStand.Taunt2:
				anim.SetTrigger ("Taunt2");
				break;
			}
		}

	}

	void Awake(){
		anim = GetComponent<Animator> ();
	}


}
