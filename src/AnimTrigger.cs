using UnityEngine;

/// <summary>
/// Holds a reference to an animated object; Update does nothing yet.
/// </summary>
public class AnimTrigger : MonoBehaviour
{
    public UnityEngine.GameObject animObject;

    // Update is called once per frame
    void Update()
    {
        
    }
}
