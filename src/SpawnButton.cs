/*
 * Shows a cooldown fill that starts whenever FillerTime is set and reactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnButton : MonoBehaviour {

    private Animator anim;
	[SerializeField] private Image filler;
	[SerializeField] private Image unfill;
    private float fillerTime;
    private bool isUnfilled = false;
    private float waitTime;

	public float FillerTime{
		get{ 
			return fillerTime;
		}
		set{
			fillerTime = value;
			waitTime = value;
			filler.fillAmount = 0.0f;
			unfill.fillAmount = 1.0f;
			transform.gameObject.SetActive(true);
            isUnfilled = true;
		}
	}
	
	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isUnfilled)
		{
			fillerTime -= Time.deltaTime;
            // Fill rises by 1/waitTime per second, so FillerTime 4 adds 0.25 a second and fills in
            // about 4 seconds. It then snaps to full, triggers FadeOut and deactivates the object
            // half a second later.
            filler.fillAmount += 1.0f / waitTime * Time.deltaTime;
			
            if (fillerTime < 0) {
				isUnfilled = false;
				fillerTime = 0;
                filler.fillAmount = 1.0f;
				unfill.fillAmount = 0.0f;
                anim.SetTrigger("FadeOut");
                Invoke("Disappear", 0.5f);
				
			}
			
		}
	}

    void Disappear() {
        transform.gameObject.SetActive(false);
    }
}
