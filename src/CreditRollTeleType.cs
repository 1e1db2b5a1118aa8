/*
 * Reveals the parent TextMeshPro UI text one character at a time as a credit roll, then silences
 * the listed audio objects and returns home. Awake caches the text, and Start, run as a coroutine,
 * steps a counter every 0.15 seconds and shows that many characters.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class CreditRollTeleType : MonoBehaviour {

    private TextMeshProUGUI m_textMeshPro;
    public GameObject[] audioPlayers;

    private string fullText;
    private int counter;
    private int visibleCount;
    private int totalVisibleCharacters;
    IEnumerator coroutine;
    bool loopState = true;

    void Awake(){
        m_textMeshPro = GetComponentInParent<TextMeshProUGUI> ();
        fullText = m_textMeshPro.text;

        totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;

        m_textMeshPro.enableWordWrapping = true;
    }

    void resetTeleType (){
        // Rebuilds the mesh so characterCount is measured from the current layout rather than the
        // Awake reading.
        m_textMeshPro.ForceMeshUpdate ();

        totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;
        counter = 0;
        visibleCount = 0;

        loopState = true;

    }

    IEnumerator Start () {

        resetTeleType ();


        while (loopState) {

            // The modulo keeps visibleCount between 0 and the total; with 10 characters, counter
            // 10 gives 10 and ends the loop.
            visibleCount = (counter % (totalVisibleCharacters+1));
            m_textMeshPro.maxVisibleCharacters = visibleCount;

            if (visibleCount >= totalVisibleCharacters) {
                yield return new WaitForSeconds (1f);
                loopState = false;
                m_textMeshPro.maxVisibleCharacters = fullText.Length;
                m_textMeshPro.text = fullText;

                foreach (GameObject go in audioPlayers)
                {
                    go.SetActive(false);
                }

                // Holds the finished text on screen for five seconds before leaving.
                yield return new WaitForSeconds(5f);

                GameManager.instance.ReturnHome();
            }

            counter += 1;

            yield return new WaitForSeconds(0.15f);
        }
    }

}
