/*
 * Base class for button effects; subclasses override OnStart, OnUpdate and OnPress instead of
 * Start and Update.
 */
using UnityEngine;

public class SceneButtonActivator : MonoBehaviour
{
	private void Start () 
    {
        OnStart();
	}
	
	void Update () 
    {
        OnUpdate();
	}

    public virtual void OnPress()
    {

    }

    public virtual void OnStart()
    {

    }

    public virtual void OnUpdate()
    {
        
    }
}
