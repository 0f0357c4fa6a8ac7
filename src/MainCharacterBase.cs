/*
 * Keeps one globally reachable character. Awake registers the newest instance and caches its
 * Collider. Instance searches the scene only when nothing has registered yet. Subclasses override
 * the virtual hooks and call base, so this registration still runs.
 */
using UnityEngine;

public class MainCharacterBase : MonoBehaviour
{
    private static MainCharacterBase m_Instance;
    public static MainCharacterBase Instance
    {
        get
        {
            if (m_Instance != null)
            {
                return m_Instance;
            }

            var instance = FindObjectOfType<MainCharacterBase>();
            m_Instance = instance;
            return instance;
        }
    }

    public Collider CharacterCollider { get; private set; }

    public virtual void Awake()
    {
        m_Instance = this;

        CharacterCollider = GetComponent<Collider>();
    }

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }
}
