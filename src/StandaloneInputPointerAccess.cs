/*
 * Gives other code the input module's stored pointer data for the left mouse button.
 */
using UnityEngine.EventSystems;

public class StandaloneInputPointerAccess : StandaloneInputModule
{
    public PointerEventData GetPointerData()
    {
        return m_PointerData[kMouseLeftId];
    }
}
