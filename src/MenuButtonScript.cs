/*
 * Base button that debounces clicks. OnButtonClicked blocks repeats, waits until the end of the
 * frame, and calls the overridable OnClicked only when InputsManager reports input enabled. Hover
 * hooks are empty virtual methods for subclasses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class MenuButtonScript : MonoBehaviour
{
    public bool CanBeClicked { get;protected set; }
    
    public virtual void Awake()
    {
        CanBeClicked = true;
        
    }
    public virtual void Start()
    {
        CanBeClicked = true;
        
    }

    // Update is called once per frame
    public virtual void Update()
    {
        
    }

    /// <summary>
    /// CanBeClicked stays false during the wait, so further calls in the same frame are ignored. It
    /// is set back to true whether or not OnClicked ran.
    /// </summary>
    public void OnButtonClicked()
    {
        if (!CanBeClicked)
            return;

        CanBeClicked = false;
        StartCoroutine(OnSafeClick());

    }

    IEnumerator OnSafeClick()
    {
        // The input check happens at the end of the frame, after the frame's updates and
        // rendering.
        yield return new WaitForEndOfFrame();

        if (InputsManager.InputsEnabled)
        {
            OnClicked();
        }
        CanBeClicked = true;

    }

    protected virtual void OnClicked()
    {
    }
    public virtual void OnOverStart()
    {
    }

    public virtual void OnOverUpdate(Vector3 HitPosition)
    {
    }
    public virtual void OnOverEnd()
    {
    }
}
