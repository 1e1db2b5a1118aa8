/*
 * Handles a clickable healing power that recharges over time. Clicking while enabled shows the
 * healing heart just below the king's cart, plays a sound and disables the power. Disabling resets
 * the heart clip to unfillValue and plays Idle.
 */
using UnityEngine;

public class Seda : MonoBehaviour
{

    public _2dxFX_Clipping heartClipScript;
	
	public HealingHeart healingHeartScript;
	public Animator sedaPowerAnim;
	[Header("SoundFX")]
	public AudioClip healingSound;
	private AudioSource player;
	private bool isEnable;
	private float unfillValue = 0.055f, fillValue = 0.027f;
	[SerializeField] private float speed = 0.0002f;

	public bool IsEnable{
		set{
			isEnable = value;


            if (value == false)
            {
                heartClipScript._ClipUp = unfillValue;
				
				AnimateIdle();
            }
		}
	}

	void Awake(){
		player = GetComponent<AudioSource>();
	}

	void Update()
	{
		// The clip value falls from 0.055 to 0.027. At the default speed of 0.0002 per second that
		// takes 140 seconds, after which HeartFill plays and the power re-enables.
		if (!isEnable && heartClipScript._ClipUp > fillValue)
		{
			heartClipScript._ClipUp -= Time.deltaTime * speed;
			if (heartClipScript._ClipUp < fillValue)
			{
				AnimateHeartFill();
				isEnable = true;
			}
		}
	}

	void OnMouseUp()
	{
		if (isEnable)
		{
            Vector3 kingPos = Director.instance.kingHorseCart.transform.position;

            healingHeartScript.Show(new Vector3(kingPos.x, kingPos.y - 1.0f, kingPos.z));
			player.PlayOneShot(healingSound, 0.5f);
            IsEnable = false;
		}
	}
	
	public void AnimateHeartFill() {
		sedaPowerAnim.SetTrigger("HeartFill");
	}
	
	public void AnimateIdle() {
		sedaPowerAnim.SetTrigger("Idle");
	}
}
