/*
 * Sets this object's UI Image sprite to the one set for the system language when it starts; the
 * slot must hold a Sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageLocalization : LocalizationComponent
{
    [SerializeField] public FLocalizationObjects LocalizationImages;

    Image TargetImage;

    void Awake()
    {
        TargetImage = GetComponent<Image>();
    }

    // Use this for initialization
    void Start ()
    {
        TargetImage.sprite = (Sprite)LocalizationImages.GetObjectByLanguage(LocalizationManager.GetSystemLanguage());
	}
}
