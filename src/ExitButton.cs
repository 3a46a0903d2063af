/*
 * A component whose Awake callback runs no code.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour 
{
    private void Awake()
    {
    }
}
