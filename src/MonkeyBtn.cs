/*
 * A summon button that also shows a cooldown. Setting FillerTime starts a countdown: the button
 * reports itself disabled, and the filler image grows from 0 to 1 over that many seconds. When the
 * countdown ends, the filler is hidden and MonkeyBtnManager is asked to revive the hero.
 * ButtonState shows or hides the selection ring.
 */
using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;

public class MonkeyBtn : MonoBehaviour {

	public GameObject SelectionRing;
	[SerializeField]
	private Image filler;
	[SerializeField]
	private Image unfill;
	private float fillerTime = 0;
	private float waitTime;
	private bool isDizzy = false;
	[SerializeField]
	private GameObject monkeyPrefab;
	[SerializeField]
	private Sprite dragSprite;
	[SerializeField]
	private float monkeyBuiltPrice;
	private bool isDisable = false;

	private ButtonStates buttonState = ButtonStates.normal;

	public GameObject MonkeyObject
	{
		get { return monkeyPrefab; }
	}

	public Sprite DragSprite
	{
		get { return dragSprite; }
	}

	public float MonkeyBuiltPrice
	{
		// Divided by 10 when read. For example, a serialized 500 reports 50.
		get { return monkeyBuiltPrice / 10; }
	}

	public float FillerTime
	{
		get { return fillerTime; }
		// Arms the countdown: the remaining time and the fill rate's divisor both take the value,
		// and both overlays are reset and shown.
		set
		{
			fillerTime = value;
			waitTime = value;
			filler.fillAmount = 0;
			filler.transform.gameObject.SetActive (true);
			unfill.fillAmount = 1;
			unfill.transform.gameObject.SetActive (true);
			isDizzy = true;
		}
	}

	/// <summary>
	/// The getter reflects the countdown flag that Update maintains. The setter only shows or hides
	/// the unfill overlay and leaves the stored flag unchanged.
	/// </summary>
	public bool IsDisable
	{
		get { return isDisable; }
		set
		{
			if (value) {
				unfill.transform.gameObject.SetActive (true);
			} else {
				unfill.transform.gameObject.SetActive (false);
			}
		}
	}

	public ButtonStates ButtonState
	{
		get { return buttonState; }
		set
		{
			switch (value)
			{
				case ButtonStates.pressed:
					SelectionRing.SetActive (true);
					break;
				case ButtonStates.normal:
					SelectionRing.SetActive (false);
					break;
			}
			buttonState = value;
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (isDizzy) {
			isDisable = true;
			fillerTime -= Time.deltaTime;
			// Adding deltaTime / waitTime each frame fills the image in waitTime seconds. Example:
			// waitTime 10 with 0.02 s frames adds 0.002 per frame.
			filler.fillAmount += (1 / waitTime) * Time.deltaTime;
			if (fillerTime < 0) {
				isDizzy = false;
				isDisable = false;
				fillerTime = 0;
				filler.fillAmount = 1;
				filler.transform.gameObject.SetActive (false);
				unfill.fillAmount = 1;
				unfill.transform.gameObject.SetActive (true);
				// The end of every countdown triggers a revive. This is how the recharge started
				// by RechargeHanuman brings the hero back.
				Singleton<MonkeyBtnManager>.Instance.ReviveHanuman ();
			}
		}
	}
}
