/*
 * Hides all renderers under theObject, including its own, while a collider is inside this object's
 * trigger, and shows them again when a collider leaves.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour
{
    public GameObject theObject;
    
    private Renderer[] renders;
    
    void Start()
    {   
        // The list is built once at Start, so renderers added under theObject later are never
        // toggled.
        Component[] rend = theObject.transform.GetComponentsInChildren(typeof(Renderer));
        renders = new Renderer[rend.Length];
        
        for(int i=0; i < rend.Length; i++) {
            renders[i] = rend[i] as Renderer;
        }
        
        if(renders == null)
        {
            renders = new Renderer[0];
        }
    }
    
    void OnTriggerEnter()
    {
        
        foreach(Renderer render in renders)
        {
            render.enabled = false;
        }
    }
    
    void OnTriggerExit()
    {
        
        
        foreach(Renderer render in renders)
        {
            render.enabled = true;            
        }
    }
}
