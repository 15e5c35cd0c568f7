/*
 * Generic base that keeps the first instance of T to wake and destroys the game object of every
 * later one.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour
    where T : Singleton<T>
{
    private static T instance;

    public static T Instance {
        get {
            return instance;
        }
    }

    void Awake()
    {
        if (instance != null) {
            Destroy(gameObject);
        }
        else {
            instance = (T)this;
        }
    }
}
