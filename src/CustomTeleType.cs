/*
 * Types out the parent TextMeshPro text at one character every 0.05 seconds with a keyboard sound,
 * then passes its action number to the Director and destroys its parent object. Awake caches the
 * text and starts the sound, and Start, run as a coroutine, recounts the characters and steps the
 * reveal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CustomTeleType : MonoBehaviour {

    private TextMeshPro m_textMeshPro;
    public int teleTypeAction;


    private string fullText;
    private int counter;
    private int visibleCount;
    private int totalVisibleCharacters;
    IEnumerator coroutine;
    bool loopState = true;

    void Awake(){
        m_textMeshPro = GetComponentInParent<TextMeshPro> ();
        fullText = m_textMeshPro.text;

        totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;

        m_textMeshPro.enableWordWrapping = true;
        Director.instance.PlayKeyBoardSound();
    }

    void resetTeleType (){
        m_textMeshPro.ForceMeshUpdate ();

        totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;
        counter = 0;
        visibleCount = 0;

        loopState = true;

    }

    IEnumerator Start () {

        resetTeleType ();


        while (loopState) {

            // Counter 0 shows nothing, and the reveal finishes once visibleCount reaches the
            // character count.
            visibleCount = (counter % (totalVisibleCharacters+1));
            m_textMeshPro.maxVisibleCharacters = visibleCount;

            if (visibleCount >= totalVisibleCharacters) {
                yield return new WaitForSeconds (1f);
                loopState = false;
                m_textMeshPro.maxVisibleCharacters = fullText.Length;
                m_textMeshPro.text = fullText;

                yield return new WaitForSeconds(1f);
                // teleTypeAction is the value set on this component in the Inspector.
                Director.instance.RespondToTeleTypeActions(teleTypeAction);

                // Destroying the parent also removes this object, so the coroutine stops here.
                Destroy(transform.parent.gameObject);
            }

            counter += 1;

            yield return new WaitForSeconds(0.05f);
        }
    }
}
