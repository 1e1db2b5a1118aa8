/*
 * Fills the win dialog on Start from GameManager.instance with the diamonds, score and star count,
 * and wires the home and next buttons. Each button hands control to GameManager and then destroys
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinDialog : MonoBehaviour
{
    public Text diamondLabel;
    public Text scoreLabel;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public Button homeButton;
    public Button nextButton;

    // Use this for initialization
    void Start ()
    {
        homeButton.onClick.AddListener(HomeButtonClicked);
        nextButton.onClick.AddListener(NextButtonClicked);
        diamondLabel.text = string.Empty + GameManager.instance.DiamondEarned;
        // A score of 1500 shows as "1500 pts".
        scoreLabel.text = string.Empty + GameManager.instance.ScoreEarned + " pts";
        // Stars are switched on cumulatively, so 2 activates star1 and star2. Any value outside 1
        // to 3 leaves all three unchanged.
        switch (GameManager.instance.StarEarned)
        {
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

    private void HomeButtonClicked()
    {
        GameManager.instance.ReturnHome();
        Destroy(gameObject);
    }

    private void NextButtonClicked()
    {
        GameManager.instance.LoadNextLevel();
        Destroy(gameObject);
    }
}
