using UnityEngine;

/// <summary>
/// Generic base exposing a lazily found scene instance of T. When the cached instance differs from
/// the one FindObjectOfType returns, that other component is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            else if (instance != FindObjectOfType<T>())
            {
                Destroy(FindObjectOfType<T>());
            }
            return instance;
        }
    }
}
