/*
 * Hides the assigned parent panel on click and plays the button-select sound.
 */
using UnityEngine;

public class CloseSellButton : MonoBehaviour {

    [SerializeField] GameObject parentPanel;

    void OnMouseUp()
    {
        parentPanel.SetActive(false);
        AudioManager.instance.PlayButtonSelectSound();
    }

}
