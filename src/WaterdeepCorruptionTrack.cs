using UnityEngine;
using UnityEngine.EventSystems;
using GameData;

// Monobehaviour specifically for dealing with the corruption tracks layout and animation methods
public class WaterdeepCorruptionTrack : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_CorruptionTrackNodes = null; // the corruption nodes that go on the track
    [SerializeField]
    private GameObject[] m_CorruptionTrackText = null; // the graphics of the corruption text that appears near the track
    [SerializeField]
    private GameObject[] m_CorruptionValues = null; // the ornaments that depict various values of corruption
    private int m_MaxCorruptionCount = 0;
    private int m_CurrentCorruptionCount = 0;
    private uint m_CurrentCorruptionAnimationFlags = 0;
    private int m_CurrentCorruptionValue = 0;

    [SerializeField]
    private float m_CorruptionTrackResourceScale = 1.0f;    // scale appearance of corruption nodes to accommodate variable resolutions

    /// <summary>
    /// The maximum count equals the number of array slots, null entries included, so the track's
    /// capacity is fixed by the inspector array length.
    /// </summary>
    void Awake()
    {
        // record which pieces correspond to the maximum number of pieces that could be set
        // also set them all on initially
        m_CurrentCorruptionCount = 0;
        m_CurrentCorruptionAnimationFlags = 0;
        if (m_CorruptionTrackNodes != null)
        {
            for (int iPiece = 0; iPiece < m_CorruptionTrackNodes.Length; iPiece++)
            {
                m_CurrentCorruptionCount = m_CurrentCorruptionCount + 1;
                if (m_CorruptionTrackNodes[iPiece] != null)
                {
                    m_CorruptionTrackNodes[iPiece].SetActive(true);
                }
            }
        }
        m_MaxCorruptionCount = m_CurrentCorruptionCount;

        // turn on all corruption text now
        if (m_CorruptionTrackText != null)
        {
            for (int iPiece = 0; iPiece < m_CorruptionTrackText.Length; iPiece++)
            {
                if (m_CorruptionTrackText[iPiece] != null)
                {
                    m_CorruptionTrackText[iPiece].SetActive(true);
                }
            }
        }


        // turn off all corruption ornaments now
        if (m_CorruptionValues != null)
        {
            for (int iPiece = 0; iPiece < m_CorruptionValues.Length; iPiece++)
            {
                if (m_CorruptionValues[iPiece] != null)
                {
                    m_CorruptionValues[iPiece].SetActive(false);
                }
            }
        }
        m_CurrentCorruptionValue = 0;
    }

    public float GetCorruptionTrackResourceScale()
    {
        return m_CorruptionTrackResourceScale;
    }
    public GameObject GetCorruptionNode(int index)
    {
        // The index is 1-based and counted from the end of the array. For example, with 10 nodes,
        // index 1 returns element 9 and index 10 returns element 0. Anything outside 1..Length
        // returns null.
        if ((m_CorruptionTrackNodes != null) && (index > 0) && (index <= m_CorruptionTrackNodes.Length))
        {
            return m_CorruptionTrackNodes[m_CorruptionTrackNodes.Length - index];
        }
        return null;
    }

    public void SetCorruptionCount(int corruption_count, uint corruption_animation_flags)
    {
        if ((corruption_count == m_CurrentCorruptionCount) && (corruption_animation_flags == m_CurrentCorruptionAnimationFlags))
        {
            return;
        }
        m_CurrentCorruptionCount = corruption_count;
        m_CurrentCorruptionAnimationFlags = corruption_animation_flags;

        // traverse the lists again, find each piece that's active AND record the full number of active
        if (m_CorruptionTrackNodes != null)
        {
            int activeCount = m_CurrentCorruptionCount;
            uint checkFlag = 2;
            // Nodes are walked from the last to the first. Animation flag bits start at 2, so bit
            // 1 marks the first non-null node from the end, bit 2 the next, and so on. A set bit
            // hides that node while it animates. Null slots consume neither a count nor a bit.
            for (int iPiece = m_CorruptionTrackNodes.Length - 1; iPiece >= 0; iPiece--)
            {
                if (m_CorruptionTrackNodes[iPiece] != null)
                {
                    m_CorruptionTrackNodes[iPiece].SetActive((activeCount > 0) && ((m_CurrentCorruptionAnimationFlags & checkFlag) == 0)); 
                    activeCount = activeCount - 1;
                    checkFlag <<= 1;
                }
            }
        }

        int neededValue = 0;
        if (m_CurrentCorruptionCount < m_MaxCorruptionCount)
        {
            // This rounds up per three missing nodes. With a maximum of 12, a count of 11 gives
            // (1+2)/3 = 1, a count of 9 gives 1, a count of 8 gives 2, and a count of 0 gives 4. A
            // full track gives 0, which shows all text and no ornament.
            neededValue = (m_MaxCorruptionCount - m_CurrentCorruptionCount + 2) / 3;
            if (neededValue < 1)
            {
                neededValue = 1;
            }
        }

        // only bother if the corruption count value is different
        if (m_CurrentCorruptionValue != neededValue)
        {
            // update the text
            if (m_CorruptionTrackText != null)
            {
                for (int iPiece = 0; iPiece < m_CorruptionTrackText.Length; iPiece++)
                {
                    if (m_CorruptionTrackText[iPiece] != null)
                    {
                        // Text entries below the value are hidden. A value of 2 hides entries 0
                        // and 1.
                        m_CorruptionTrackText[iPiece].SetActive(neededValue <= iPiece);
                    }
                }
            }

            // update the ornaments
            if (m_CorruptionValues != null)
            {
                for (int iPiece = 0; iPiece < m_CorruptionValues.Length; iPiece++)
                {
                    if (m_CorruptionValues[iPiece] != null)
                    {
                        // At most one ornament shows, the one at index value-1. A value of 0 shows
                        // none.
                        m_CorruptionValues[iPiece].SetActive((neededValue == (iPiece + 1)));
                    }
                }
            }
            m_CurrentCorruptionValue = neededValue;
        }
    }
}
