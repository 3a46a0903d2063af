/*
 * Holds left and right neighbor links set in the inspector, so callers can step sideways along a
 * chain; either link may stay unassigned.
 */
using UnityEngine;

public class MagnifyNeighborConnection : MonoBehaviour
{
    [SerializeField]
    private MagnifyNeighborConnection m_NeighborLeft;

    [SerializeField]
    private MagnifyNeighborConnection m_NeighborRight;

    public MagnifyNeighborConnection GetNeighborLeft()
    {
        return m_NeighborLeft;
    }

    public MagnifyNeighborConnection GetNeighborRight()
    {
        return m_NeighborRight;
    }
}
