using UnityEngine;


/// - IceBurst is an animation object which shows and hides
public class IceBurst : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}

    //animator hides self
    public void HideSelf(){
        gameObject.SetActive(false);
    }
}
