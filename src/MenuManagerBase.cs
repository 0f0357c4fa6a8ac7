/*
 * Shared base for menu sections. Awake records the starting scale as InitialScale, which
 * MainMenuManager grows sections to. Start hides the object at zero scale when a subclass set
 * ZeroScaleAtStart in its Awake.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuManagerBase : MonoBehaviour
{
    public bool ZeroScaleAtStart {get;protected set;}
    public Vector3 InitialScale { get; private set; }

    public virtual void Awake()
    {
        InitialScale = transform.localScale;
        
    }

    public virtual void Start()
    {
        if (ZeroScaleAtStart)
        {
            transform.localScale = Vector3.zero;
            gameObject.SetActive(false);
        }
    }

    public virtual void OnReset()
    {
    }
    public virtual IEnumerator OnActivate()
    {
        yield break;
    }
    public virtual IEnumerator OnDeactivate()
    {
        yield break;
    }
}
