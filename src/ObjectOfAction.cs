/*
 * Base for objects with a readiness flag, an input manager and Action.
 */
using UnityEngine;

public abstract class ObjectOfAction : MonoBehaviour 
{
    public abstract bool readyForAction { get; set; }
    public abstract InputManager inputManager { get; set; }

    public abstract void Action ();    
}
