/*
 * Base class of empty virtual hooks that level-specific subclasses override to react to contact
 * with movable blocks; on its own it does nothing.
 */
using UnityEngine;

public class MovableBlockContactObject : MonoBehaviour {

	/// <summary>
	/// The Unity lifecycle methods are virtual so that subclasses can replace them; because these
	/// bodies are empty, calling base is optional.
	/// </summary>
	public virtual void Awake () 
	{
		
	}
	
	public virtual void Start () 
	{
		
	}

    public virtual void Update()
    {

    }

    /// <summary>
    /// This method uses to let levels do their own thing when colliding with MovableBlocks.
    /// </summary>
    public virtual void OnContactStart(GameObject OtherObject)
    {

    }
    /// <summary>
    /// This method uses to let levels do their own thing when MovableBlocks are in collision but have not moved.
    /// This method is called during the start of the next frame after the collision was detected.
    /// </summary>
    public virtual void OnContactStay(GameObject OtherObject)
    {

    }
    /// <summary>
    /// This method uses to let levels do their own thing when a MovableBlock has been moved and has stopped colliding with this object.
    /// </summary>
    public virtual void OnContactEnd(GameObject OtherObject)
    {

    }
}
