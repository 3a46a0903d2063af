/*
 * An empty component that can only sit on an object with a Button.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( Button ) )]
public class RegisterStaticButton : MonoBehaviour
{
}
