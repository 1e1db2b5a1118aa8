using UnityEngine;

/// <summary>
/// The main menu's animated decorations, paused while the camera is away from the main screen.
/// </summary>
public class MainMenuPrefabs : MonoBehaviour
{
    [SerializeField] private Animator[] prefabsAnimators;

    public void EnablePrefabsAnimation()
    {
        foreach (Animator anim in prefabsAnimators)
        {
            anim.enabled = true;
        }
    }

    public void DisablePrefabsAnimation()
    {
        foreach (Animator anim in prefabsAnimators)
        {
            anim.enabled = false;
        }
    }
}
