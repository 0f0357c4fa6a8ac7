/*
 * Exposes a scene's StaticContainer through a static accessor that returns the instance set in
 * Awake, or else finds one and caches it.
 */
using UnityEngine;

public class StaticContainer : MonoBehaviour
{
    private static StaticContainer instance;

    public static StaticContainer Instance
    {
        get
        {
            if (instance != null)
                return instance;
            var obj = FindObjectOfType<StaticContainer>();
            instance = obj;
            return obj;
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
