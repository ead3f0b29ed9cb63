using UnityEngine;

/// <summary>
/// Every hook is an empty virtual, so subclasses override only the events they handle.
/// </summary>
public class BaseEntity : MonoBehaviour
{
    //Keys anID
    public bool isActive;
    public string mS_EntityKey;
    public int mI_EntityID;
    public int mI_EntityGroupID;

    //identify events
    /// <summary>
    /// a virtual function overriden by the childclass, this function is calkled when a ToucheEvent is send to this entity
    /// </summary>
    /// <param name="touchPos">Touch position.</param>
    public virtual void OnTouched(Vector3 touchPos)
    {
    }
    /// <summary>
    /// a virtual function overriden by the childclass, this function is calkled when a DragEvent is send to this entity
    /// </summary>
    /// <param name="dragPos">Drag position.</param>
    public virtual void OnDragged(Vector3 dragPos)
    {
    }
    /// <summary>
    /// a virtual function overriden by the childclass, this function is calkled when a OnDrop is send to this entity
    /// </summary>
    /// <param name="dropPos">Drop position.</param>
    public virtual void OnDropped(Vector3 dropPos)
    {
    }
    /// <summary>
    /// By default a click does nothing.
    /// </summary>
    public virtual void OnClick()
    {

    }
    /// <summary>
    /// a virtual function overriden by the childclass, this function is a msg uses between entities
    /// g.e. subjectEntity.ReceiveMessage(Message,GameEntity)    
    /// </summary>
    /// <param name="msg">Message.</param>
    /// <param name="sender">Sender.</param>
    public virtual void ReceiveMessage(int msg, GameEntity sender)
    {
    }
}
