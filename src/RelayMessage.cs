/*
 * Plays a typewriter reveal of the text assigned to the text property, then swaps in a fixed
 * credit line. Setting text while the object is active stops any running reveal and starts a new
 * one. While the object is inactive, the assignment is dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class RelayMessage : MonoBehaviour
{
    public TMPro.TextMeshProUGUI m_textMeshPro;

    private string fullText;
    private int counter;
    private int visibleCount;
    private int totalVisibleCharacters;
    private IEnumerator coroutine;
    private string studioName = "©Northwind Interactive";
    private bool loopState = true;

    public string text
    {
        set
        {
            if(gameObject.activeInHierarchy)
            {
                m_textMeshPro.text = value;
                fullText = m_textMeshPro.text;
                if (coroutine != null) StopCoroutine(coroutine);
                coroutine = StartTeleType();
                StartCoroutine(coroutine);
            }
        }
    }

    void Awake()
    {
        fullText = m_textMeshPro.text;
        totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;
        m_textMeshPro.enableWordWrapping = true;
    }

    void resetTeleType()
    {
        // Get character count.
        m_textMeshPro.ForceMeshUpdate();
        // ForceMeshUpdate makes characterCount reflect the newly assigned text before it is read.
        totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;

        counter = 0;
        visibleCount = 0;
        loopState = true;
    } 

    IEnumerator StartTeleType()
    { 
        resetTeleType();

        while (loopState)
        {
            // With 10 characters, counter 0 to 10 shows 0 to 10 characters, one step every 0.025
            // s. At 10 it waits one second, shows the credit line, waits another second, and the
            // loop ends.
            visibleCount = counter % (totalVisibleCharacters + 1);
            m_textMeshPro.maxVisibleCharacters = visibleCount;

            if (visibleCount >= totalVisibleCharacters)
            {
                yield return new WaitForSeconds(1.0f);
                loopState = false;
                m_textMeshPro.maxVisibleCharacters = studioName.Length;
                m_textMeshPro.text = studioName;
                yield return new WaitForSeconds(1.0f);
            }

            counter += 1;

            yield return new WaitForSeconds(0.025f);
        }
    }
}
