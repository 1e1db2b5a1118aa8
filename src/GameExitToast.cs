/*
 * Confirms or cancels leaving the game: buttons are wired in Awake, and time freezes one second
 * after the toast appears. Either button restores a time scale of 1 before the toast unregisters
 * from GameDelegate and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameExitToast : MonoBehaviour
{

    [SerializeField] private Button cancelButtonScript;
    [SerializeField] private Button confirmButtonScript;


    private void Awake()
    {
        cancelButtonScript.onClick.AddListener(CancelButtonClicked);
        confirmButtonScript.onClick.AddListener(ConfirmButtonClicked);
    }

    IEnumerator Start()
    {
        // WaitForSeconds uses scaled time, so the freeze waits one second of running game time.
        yield return new WaitForSeconds(1f);
        Time.timeScale = 0f;
    }


    private void CancelButtonClicked()
    {
        Time.timeScale = 1f;
        if (GameManager.instance != null)
        {
            GameManager.instance.ResetSpeedUpGamePlayText();
        }
        AudioManager.instance.PlayButtonSelectSound();
        GameDelegate.instance.UnRegisterToast(transform.gameObject);
        Destroy(transform.gameObject);
    }

    private void ConfirmButtonClicked()
    {
        Time.timeScale = 1f;
        AudioManager.instance.PlayButtonSelectSound();
        Application.Quit();
        GameDelegate.instance.UnRegisterToast(transform.gameObject);
        Destroy(transform.gameObject);
    }
}
