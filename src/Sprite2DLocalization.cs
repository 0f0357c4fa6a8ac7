/*
 * Sets this object's SpriteRenderer sprite to the one set for the system language; Awake caches
 * the renderer before Start uses it, and the slot must hold a Sprite.
 */
using UnityEngine;

public class Sprite2DLocalization : LocalizationComponent
{
    [SerializeField] public FLocalizationObjects LocalizationSprites;

    SpriteRenderer TargetSpriteRenderer;

    void Awake()
    {
        TargetSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start ()
    {
        TargetSpriteRenderer.sprite = (Sprite)LocalizationSprites.GetObjectByLanguage(LocalizationManager.GetSystemLanguage());
	}
}
