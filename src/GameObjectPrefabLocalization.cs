/*
 * Spawns the prefab set for the system language as a child of this object when it starts; the
 * chosen slot must hold a GameObject.
 */
using UnityEngine;

public class GameObjectPrefabLocalization : LocalizationComponent
{
    [SerializeField] public FLocalizationObjects LocalizationPrefabs;

	void Awake () {

	}

	void Start ()
	{
		Instantiate((GameObject)LocalizationPrefabs.GetObjectByLanguage(LocalizationManager.GetSystemLanguage()), transform);
	}
}
