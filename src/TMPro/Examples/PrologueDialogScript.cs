/*
 * Types out a fixed prologue text one character at a time and then hands off to the splash
 * launcher. Awake sets the full text, and the coroutine reveals it. When the reveal ends, it turns
 * off the keyboard sound object, shows the loading object and loads Main unless the skip button
 * already did.
 */
using UnityEngine;
using System.Collections;

namespace TMPro.Examples
{

    public class PrologueDialogScript : MonoBehaviour
    {
        public SplashLauncher splashLauncherScript;
        public GameObject loadingTM;
        public GameObject keyboardSound;

        private static string dialogue = "Preah Ream, the son of King Tusarot of Ayutyea city, decided to abandon his throne and live in exile in order to fulfil his father's promise. Accompanied him were his beautiful wife, Neang Seda and his  brother, Preah Leak. \nBut then the unfortunate event happened. His wife was kidnapped by the most fearsome asura king, Krong Reap. \nAided by his faithful servants, hanuman and an army of monkeys, Preah Ream began his journey to the city of Langka in order to rescue his wife. \n\nThus started the war between monkeys and asuras.\n\n- THE REAMKER EPIC TALE - \nCambodian version of Indian's Ramayana";
        private string fullText;
        private TMP_Text m_textMeshPro;

        void Awake()
        {
            m_textMeshPro = GetComponent<TMP_Text>();
            fullText = dialogue;
            m_textMeshPro.text = fullText;

            m_textMeshPro.enableWordWrapping = true;
        }

        public void ActivateTeleType()
        {
            // Unity also runs Start as this component's start coroutine; this call begins a
            // separate run of it from the first character.
            StartCoroutine(Start());
        }
        IEnumerator Start()
        {
            m_textMeshPro.ForceMeshUpdate();
            int totalVisibleCharacters = m_textMeshPro.textInfo.characterCount;
            int counter = 0;
            int visibleCount = 0;
            bool loopState = true;
            while (loopState)
            {
                // One character is revealed every 0.075 s, so a 400-character text takes about 30
                // seconds before the one-second pause.
                visibleCount = counter % (totalVisibleCharacters + 1);
                m_textMeshPro.maxVisibleCharacters = visibleCount;

                if (visibleCount >= totalVisibleCharacters)
                {
                    yield return new WaitForSeconds(1.0f);
                    loopState = false;
                    keyboardSound.SetActive(false);

                    // maxVisibleCharacters is set to the full string length so the whole text
                    // stays visible after the reveal ends.
                    m_textMeshPro.maxVisibleCharacters = dialogue.Length;
                    m_textMeshPro.text = dialogue;
                    loadingTM.SetActive(true);

                    yield return new WaitForSeconds(0.2f);
                    // After a further 0.2 s, the load is skipped if the skip button was pressed,
                    // since SkipButtonClicked already started it.
                    if (!splashLauncherScript.isSkipPressed)
                    {
                        splashLauncherScript.skipButton.SetActive(false);
                        splashLauncherScript.LoadLevelName("Main");
                    }
                }

                counter += 1;

                yield return new WaitForSeconds(0.075f);
            }
        }


    }
}
