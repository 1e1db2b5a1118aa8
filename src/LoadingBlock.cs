using UnityEngine;

/// <summary>
/// The loading screen: its monkey runs along the loading bar with the load progress while the
/// fireball burns.
/// </summary>
public class LoadingBlock : MonoBehaviour
{
    [SerializeField] private Transform monkey;
    [SerializeField] private Transform barStart;
    [SerializeField] private Transform barEnd;
    [SerializeField] private GameObject fireball;

    public void ShowMonkey()
    {
        monkey.position = barStart.position;
        monkey.gameObject.SetActive(true);
    }

    public void ShowFireball(bool show)
    {
        fireball.SetActive(show);
    }

    // Scene loading reports up to 0.9 until the new scene is activated.
    public void MoveMonkeyBasedOnProgress(float progress)
    {
        monkey.position = Vector3.Lerp(barStart.position, barEnd.position, Mathf.Clamp01(progress / 0.9f));
    }

    public void StopTheLoading()
    {
        monkey.position = barEnd.position;
    }
}
