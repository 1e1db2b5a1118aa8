/*
 * Shows one star per earned star, up to three, based on GameManager.StarEarned. Any other value
 * shows none. Next opens the credit roll and removes this dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingDialog : MonoBehaviour
{

    public GameObject star1, star2, star3;
    public Button nextButton;

    void Start()
    {
        nextButton.onClick.AddListener(NextButtonClicked);
        switch(GameManager.instance.StarEarned){
            case 1:
                star1.SetActive(true);
            break;

            case 2:
                star1.SetActive(true);
                star2.SetActive(true);
            break;

            case 3:
                star1.SetActive(true);
                star2.SetActive(true);
                star3.SetActive(true);
            break;
        }
    }

    void NextButtonClicked(){
        Director.instance.ShowCreditRoll();
        Destroy(gameObject);
    }


}
