using UnityEngine;

/// <summary>
/// Heals the monkey player on contact, and towers as well when this is Seda's healing power.
/// </summary>
public class HealingTrigger : MonoBehaviour {

    //flag if this is Seda's healing power, which heals towers too
    public bool isSedaHealingPower = false;

    [SerializeField]
    int healpoint;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	private void OnTriggerEnter2D(Collider2D other) {
		
		if (other.tag == "MonkeyPlayer") {
			// The collider may be on a child object, so the Monkey is looked up in the parents.
			Monkey monkey = other.transform.GetComponentInParent<Monkey>();
			monkey.healingOverTime (healpoint);

		} 

        // if this seda power then the tower must be trigger
        if(isSedaHealingPower){

            if(other.tag == "Tower"){

                Tower tower = other.transform.GetComponent<Tower> ();
                tower.healingOverTime (healpoint);

            }
        }

	}
}
