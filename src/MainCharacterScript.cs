/*
 * Player object: after the base Awake runs, it instantiates one copy of each prefab in
 * ManagersPrefabsList. It can also switch its whole GameObject on or off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

public class MainCharacterScript : MainCharacterBase
{
    public List<GameObject> ManagersPrefabsList;
    public Image mReticule;
    public GameObject UIEndGame;

    public override void Awake()
    {
        base.Awake();

        foreach (GameObject prefab in ManagersPrefabsList)
        {
            Instantiate(prefab);
        }
    }

    public void SetPlayerEnabled(bool IsEnabled)
    {
        gameObject.SetActive(IsEnabled);
    }
}
