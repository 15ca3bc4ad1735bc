/*
 * Receives the native side's notice that the app of the day is ready to show.
 */
using UnityEngine;

public class AppOfTheDayU5 : MonoBehaviour
{
    public static AppOfTheDayU5 Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void AppOfTheDayReady(string key)
    {
        Debug.Log("App of the day ready: " + key);
    }
}
