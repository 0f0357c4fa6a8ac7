/*
 * A clickable mesh button tied to one section manager. It registers itself in a static list that
 * MainMenuManager walks to find a manager's button and to slide the other buttons. A click passes
 * this button to MainMenuManager's toggle sequence.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MenuBlockButtonScript : UIMeshButton
{
    public MenuManagerBase MenuManagerContainer;

    /// <summary>
    /// Static, so entries outlive their scene. Destroyed buttons compare equal to null through
    /// Unity's equality check and are purged in Awake before this button is added.
    /// </summary>
    public static List<MenuBlockButtonScript> MenuBlockButtonsList { get; private set; }

    public Vector3 InitialPosition { get; private set; }
    public override void Awake()
    {
        if(MenuBlockButtonsList != null)
        {
            MenuBlockButtonsList.RemoveAll(b => b == null);
        }

        if (!MenuManagerContainer.gameObject.activeInHierarchy)
            MenuManagerContainer.gameObject.SetActive(true);
        
        // Resting position that MainMenuManager.ScaleUpdate uses as the base when lowering and
        // raising the buttons.
        InitialPosition = transform.localPosition;
        if (MenuBlockButtonsList == null)
            MenuBlockButtonsList = new List<MenuBlockButtonScript>();
        MenuBlockButtonsList.Add(this);

        base.Awake();
    }

    public override void Start()
    {
        base.Start();

    }

    protected override void OnClicked()
    {
        MainMenuManager.Instance.SetActiveSectionManager(this);
        
    }
}
