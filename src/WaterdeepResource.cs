/*
 * A draggable, highlightable resource element that shows a count and icons and reports clicks and
 * drops to registered callbacks. Dragging runs through the DragObject callbacks wired in Awake.
 * Starting a drag turns off the game's option selection state, and the hint callback highlights
 * the resource when the drag's selection hint is in the known mapping. Ending a drag over a target
 * tries to select the matching game option, and selection is switched back on only when that
 * fails. When something is dropped onto this element, the dragged resource is passed to the drop
 * callback with this one as the target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WaterdeepResource : DragObject, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IDropHandler
{
    public delegate void ResourceClickCallback(WaterdeepResource resource);
    public delegate void ResourceDropCallback(WaterdeepResource dropResource, WaterdeepResource dragResource);

    [SerializeField]
    GameObject m_Highlight;
    [SerializeField]
    Animator m_HighlightAnimator;

    private ResourceClickCallback m_OnResourceClickCallback;
    private ResourceDropCallback m_OnResourceDropCallback;
    // For resources that have it, this stores and controls the card's ability indicator drag prefab
    private GameObject m_DragPilePrefab;

    private bool m_bActiveHighlight;
    private bool m_bCurrentlyDragging;
    private bool m_bWasDragToTarget;
    /// <summary>
    /// Stays -1 until SetGameOptionIndex is called; it is sent as extra data when a drag ends with
    /// the tavern-adventurer hint.
    /// </summary>
    private int m_GameOptionIndex = -1;

    // The amount of resources available to be gotten
    // Used when the resource count is limited by the Resource Rights card passive
    private int m_DisplayCount = -1;
    /// <summary>
    /// Number of leading icons shown; the default of -1 hides all of them.
    /// </summary>
    private int m_IconCount = -1;

    /// <summary>
    /// Set together with m_ResourceType in SetResourceValue, and only read back through the getters
    /// here.
    /// </summary>
    private int m_ResourceValue;

    [SerializeField]
    Text m_ResourceCountText;
    [SerializeField]
    GameObject[] m_ResourceIcons;

    [SerializeField]
    Image m_ResourceCubeImage;

    private int m_ResourceType = -1;

    public bool WasDragToTarget() { return m_bWasDragToTarget; }
    public int GetResourceType() { return m_ResourceType; }
    public int GetResourceValue() { return m_ResourceValue; }
    public void SetResourceValue(int resType, int resValue)
    {
        m_ResourceType = resType;
        m_ResourceValue = resValue;
    }

    void Awake()
    {
        // Registers this object's handlers with the DragObject base, so the begin, end and hint
        // callbacks below run for its own drags.
        AddOnBeginDragCallback(BeginDragCallback);
        AddOnEndDragCallback(EndDragCallback);
        AddOnDragHintCallback(DragHintCallback);
        SetIsDraggable(false);	// default to not draggable
    }

    void Start()
    {
        // Applies the initial highlight state once; ActivateHighlight applies later changes.
        UpdateHighlight();
    }

    private void UpdateHighlight()
    {
        if (m_Highlight != null)
        {
            m_Highlight.SetActive(m_bActiveHighlight);
        }

        // The animator is driven only once it is initialized; the highlight object follows the
        // flag regardless.
        if (m_HighlightAnimator != null && m_HighlightAnimator.isInitialized)
        {
            m_HighlightAnimator.SetBool("IsActive", m_bActiveHighlight);
        }
    }

    public void ActivateHighlight(bool bActiveHighlight)
    {
        m_bActiveHighlight = bActiveHighlight;
        UpdateHighlight();
    }

    public int GetGameOptionIndex() { return m_GameOptionIndex; }
    public void SetGameOptionIndex(int index) { m_GameOptionIndex = index; }

    public void SetDisplayCount(int count)
    {
        m_DisplayCount = count;

        if (m_ResourceCountText != null)
        {
            m_ResourceCountText.text = m_DisplayCount.ToString();
            // The count text shows for any count of 0 or more and for exactly -10. Other
            // negatives, such as the default -1, hide it.
            m_ResourceCountText.gameObject.SetActive(m_DisplayCount >= 0 || m_DisplayCount == -10);
        }
    }

    public void SetIconCount(int count)
    {
        m_IconCount = count;

        if (m_ResourceIcons != null)
        {
            for (int i = 0; i < m_ResourceIcons.Length; i++)
            {
                if (m_ResourceIcons[i] != null)
                {
                    // Icon i shows when i < count, so a count of 2 shows icons 0 and 1; null
                    // entries are skipped.
                    m_ResourceIcons[i].SetActive(i < m_IconCount);
                }
            }
        }
    }

    public GameObject GetDragPilePrefab()
    {
        return m_DragPilePrefab;
    }

    public void SetDragPilePrefab(GameObject dragPilePrefab)
    {
        m_DragPilePrefab = dragPilePrefab;
    }

    public void SetResourceCubeImage(Sprite cubeSprite)
    {
        // A null sprite leaves the current image in place.
        if (m_ResourceCubeImage != null && cubeSprite != null)
        {
            m_ResourceCubeImage.sprite = cubeSprite;
        }
    }
    public void AddOnResourceClickCallback(ResourceClickCallback callback)
    {
        m_OnResourceClickCallback += callback;
    }
    public void RemoveOnResourceClickCallback(ResourceClickCallback callback)
    {
        m_OnResourceClickCallback -= callback;
    }
    /// <summary>
    /// Click callbacks receive this resource; with none registered, the click is ignored.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_OnResourceClickCallback != null)
        {
            m_OnResourceClickCallback(this);
        }
    }

    public void AddOnResourceDropCallback(ResourceDropCallback callback)
    {
        m_OnResourceDropCallback += callback;
    }
    public void RemoveOnResourceDropCallback(ResourceDropCallback callback)
    {
        m_OnResourceDropCallback -= callback;
    }

    /// <summary>
    /// A drag with hint 0 clears the highlight at once. In every case, the game's option selection
    /// state is turned off for the duration of the drag.
    /// </summary>
    void BeginDragCallback(DragObject dragObject, PointerEventData eventData)
    {
        m_bCurrentlyDragging = true;
        m_bWasDragToTarget = false;

        int hint = dragObject.GetDragSelectionHint();

        if (hint == 0)
        {
            ActivateHighlight(false);
        }

        WaterdeepGame game = GameObject.Find("/WaterdeepGame").GetComponent<WaterdeepGame>();
        game.UpdateGameOptionsSelectionState(false);

    }
    void EndDragCallback(DragObject dragObject, PointerEventData eventData)
    {
        m_bCurrentlyDragging = false;
        m_bWasDragToTarget = false;

        WaterdeepGame game = GameObject.Find("/WaterdeepGame").GetComponent<WaterdeepGame>();

        // A drop counts as reaching a target only when the pointer is over an object, the drag has
        // a nonzero selection ID and hint, and GameOptions accepts the selection.
        if (eventData != null && eventData.pointerEnter != null)
        {
            ushort id = dragObject.GetDragSelectionID();
            ushort hint = dragObject.GetDragSelectionHint();

            if (id != 0 && hint != 0)
            {
                bool bResult = false;

                // The tavern-adventurer hint also sends m_GameOptionIndex as data.
                if (hint == SelectionHint.PLACE_TAVERN_ADVENTURER)
                {
                    bResult = GameOptions.SelectOptionByInstanceIDAndHintWithData(id, hint, (uint)m_GameOptionIndex);
                }
                else
                {
                    bResult = GameOptions.SelectOptionByInstanceIDAndHint(id, hint);
                }

                if (bResult)
                {
                    m_bWasDragToTarget = true;
                    dragObject.ClearReturnToParent();	// drops are responsible for resetting the drag object's parent/transform to the correct settings themselves
                }
            }
        }

        // A failed or missed drop turns option selection back on; a successful one leaves it off.
        if (!m_bWasDragToTarget)
        {
            game.UpdateGameOptionsSelectionState(true);
        }

    }
    /// <summary>
    /// Acts only while this resource is being dragged. It highlights the resource when its nonzero
    /// hint appears in the drag-hint mapping table and clears the highlight otherwise.
    /// </summary>
    void DragHintCallback(DragObject dragObject, PointerEventData eventData)
    {
        if (m_bCurrentlyDragging && dragObject != null)
        {
            int dragHint = dragObject.GetDragSelectionHint();

            if (dragHint != 0)
            {
                for (int j = 0; j < InterfaceSelectionHints.m_DragSelectionHintMapping.Length; ++j)
                {
                    if ((int)InterfaceSelectionHints.m_DragSelectionHintMapping[j].m_SelectionHint == dragHint)
                    {
                        ActivateHighlight(true);
                        return;
                    }
                }
            }
            // we found no matching hint
            ActivateHighlight(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }
    public void OnPointerExit(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Only dragged objects carrying a WaterdeepResource reach the drop callback, called as (this
    /// target, dragged resource).
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("OnDrop to " + this.gameObject.name);

        GameObject dragObject = eventData.pointerDrag;
        if (dragObject != null)
        {
            WaterdeepResource dragResource = dragObject.GetComponent<WaterdeepResource>();
            if (dragResource != null && m_OnResourceDropCallback != null)
            {
                m_OnResourceDropCallback(this, dragResource);
            }
        }
    }
}
