/*
 * Keeps the Unity scene's building objects in step with game state held by the native
 * WaterdeepLib, in two ways: incremental events and full rebuilds. Event handlers registered on a
 * GameEventBuffer unmarshal native structs from raw pointers and update one building at a time.
 * The Rebuild methods instead pin managed buffers, ask the library for instance-id lists and
 * per-building data, and re-place every building. Both paths share one lookup,
 * GetBuildingByInstanceID, backed by a Hashtable of every building created or matched so far, plus
 * an active list and a fixed builder's hall slot array. Awake must run before any handler or
 * rebuild, because it creates these collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using UnityEngine;
using UnityEngine.Assertions;



public class WaterdeepBuildingManager : MonoBehaviour
{

    /// <summary>
    /// Byte size of the pinned buffer that native calls fill with one marshalled struct.
    /// </summary>
    private const int k_maxDataSize = 1024; 
    /// <summary>
    /// Largest number of instance ids fetched per GetInstanceList call; more ids than this are not
    /// read.
    /// </summary>
    private const int k_maxBuildingCount = 64; 
    /// <summary>
    /// Number of slots in m_BuildersHall; RebuildBuildersHall uses list positions from the native
    /// Builders list directly as indexes into this array.
    /// </summary>
    private const int k_maxBuildersHallCount = 3;

    [SerializeField]
    protected AnimationManager m_AnimationManager = null;

    [SerializeField]
    protected DragManager m_DragManager = null;

    [SerializeField]
    protected CardManager m_CardManager = null;

	[SerializeField]
	private GameObject m_BuildingInPlayPrefab = null;

    [SerializeField]
    private GameObject m_BuildingVPConnectPrefab = null;

    [SerializeField]
    private GameObject m_BuildingVPTokenPrefab = null;

    [SerializeField]
    private GameObject m_AuxiliaryResourceTrayMapPrefab = null;

    [SerializeField]
    private GameObject m_AuxiliaryResourceTrayOwnedPrefab = null;

    [SerializeField]
    private GameObject[] m_AuxiliaryResourcePrefabs = null;

	[SerializeField]
	private WaterdeepAnimationLocatorOwnedBuildings m_OwnedBuildingList = null;

    [SerializeField]
	private WaterdeepBuilding[] m_DefaultBuildingList = null;

	[SerializeField]
	private WaterdeepAnimationLocator[] m_BuilderHallLocations = null;

    [SerializeField]
    private GameObject m_WaterdeepHarborBanner = null;

    [SerializeField]
    private Sprite[] m_BuildingFactionSprites = null;

    /// <summary>
    /// Maps an int instance id (boxed as the key) to its WaterdeepBuilding. Entries are kept when a
    /// building is marked destroyed, so a later lookup finds the same object and can revive it.
    /// </summary>
    private Hashtable m_MasterBuildingList;
    /// <summary>
    /// Buildings currently shown. Selection highlighting and animation manager rebuilds only reach
    /// buildings in this list.
    /// </summary>
    private List<WaterdeepBuilding> m_ActiveBuildingList;
    /// <summary>
    /// Builder's hall slot contents, indexed from zero. Events give one-based hall numbers, so
    /// hall_index 2 lands in slot 1.
    /// </summary>
    private WaterdeepBuilding[] m_BuildersHall;

    #region Unity Callbacks
    /// <summary>
    /// Creates the shared collections that every later call depends on. It also gives the
    /// owned-building list its ordering rule and hides the harbor banner until harbor state
    /// arrives.
    /// </summary>
    void Awake() 
    {
        m_MasterBuildingList = new Hashtable();
        m_ActiveBuildingList = new List<WaterdeepBuilding>();
        m_BuildersHall = new WaterdeepBuilding[k_maxBuildersHallCount];
		if (m_OwnedBuildingList != null) {
			m_OwnedBuildingList.SetSortCompareFunction (CustomSortOwnedBuildings);
		}
        if (m_WaterdeepHarborBanner != null)
        {
            m_WaterdeepHarborBanner.SetActive(false);
        }
    }

    #endregion

    /// <summary>
    /// A null buffer is ignored and nothing is registered. Call this only after Awake, because the
    /// handlers index m_MasterBuildingList.
    /// </summary>
    public void RegisterEventHandlers(GameEventBuffer game_event_buffer) {

        if (game_event_buffer == null) {
            return;
        }

        game_event_buffer.RegisterEventHandler ((int)GameEvent.Code.BuildingInPlay, HandleBuildingInPlay);
        game_event_buffer.RegisterEventHandler((int)GameEvent.Code.BuildingAuxiliaryResourcesChanged, HandleBuildingAuxiliaryResources);
        game_event_buffer.RegisterEventHandler((int)GameEvent.Code.UpdateWaterdeepHarbor, HandleUpdateWaterdeepHarbor);
    }

    /// <summary>
    /// Returns null when no sprites are assigned or the index is out of range. The -1 faction index
    /// used when clearing an owner therefore yields null, and with three sprites, index 3 also
    /// yields null.
    /// </summary>
    public Sprite GetBuildingFactionSprite(int faction_index) {
        if (m_BuildingFactionSprites == null) {
            return null;
        }
        if (faction_index < 0 || faction_index >= m_BuildingFactionSprites.Length) {
            return null;
        }
        return m_BuildingFactionSprites[faction_index];
    }

    /// <summary>
    /// Applies one BuildingInPlay event. The lookup creates the building on first sight, so an id
    /// seen for the first time is instantiated from native data here.
    /// </summary>
    private void HandleBuildingInPlay(IntPtr event_buffer, GameEventFeedback event_feedback) {

        GameEvent.BuildingInPlayStatus event_info = (GameEvent.BuildingInPlayStatus)Marshal.PtrToStructure(event_buffer, typeof(GameEvent.BuildingInPlayStatus));
        WaterdeepBuilding building = GetBuildingByInstanceID(event_info.cardinplay_instance_id, true);

        if (building != null)
        {
            // Removal keeps the object and its master-list entry, but marks it destroyed, resets
            // its owner, card, VP and resources, and parks it under this manager. A later rebuild
            // that finds it destroyed restores its identity through RebuildWaterdeepBuilding.
            if (event_info.remove_building == 1)
            {                
                building.SetIsDestroyed(true);
                building.name = "[Destroyed] " + building.GetBuildingName();
                building.SetOwner(0, -1, null);
                building.SetSourceCard(null);
                building.SetPurchaseVPCount(0, null, null);
                building.SetAccumulateResourceCount(0);
                building.ShowAuxiliaryResourceIcon(false);
                building.HideAuxiliaryResourceTray();
                building.transform.SetParent(this.transform);
                m_ActiveBuildingList.Remove(building);

                // The loop does not break, so every hall slot that holds this building is cleared.
                for (int ndx = 0; ndx < m_BuildersHall.Length; ++ndx)
                {
                    if (m_BuildersHall[ndx] == building)
                    {
                        m_BuildersHall[ndx] = null;
                    }
                }
                return;
            }
            // Read before SetOrderIndex overwrites the old value. It records whether the
            // building's place in the sorted owned list changed.
            bool force_rearrange = building.GetOrderIndex() != event_info.order_id;
            building.SetOrderIndex(event_info.order_id);
            // Owner index 0 means the building sits in the builder's hall, and hall_index is
            // one-based. Values outside 1..Length, such as 0, skip placement and slot assignment
            // entirely.
            if (event_info.owner_index == 0)
            {
                int hall_index = event_info.hall_index;
                if ((hall_index >= 1) && (hall_index <= m_BuilderHallLocations.Length))
                {
                    AnimateObject building_animate_object = building.GetComponent<AnimateObject>();
                    if (building_animate_object != null)
                    {
                        // Placement happens only when the building is not already under that hall
                        // locator, so repeated events do not move it again.
                        if (building_animate_object.transform.parent != m_BuilderHallLocations[hall_index - 1].transform)
                        {
                            m_BuilderHallLocations[hall_index - 1].PlaceAnimateObject(building_animate_object);
                        }
                    }
                    m_BuildersHall[hall_index - 1] = building;
                }
            }
            else
            {
                if (m_OwnedBuildingList != null)
                {
                    Sprite building_sprite = GetBuildingFactionSprite(event_info.owner_faction_index);
                    building.SetOwner(event_info.owner_index, event_info.owner_faction_index, building_sprite);
                    AnimateObject building_animate_object = building.GetComponent<AnimateObject>();
                    if (building_animate_object != null)
                    {
                        // When the order changed and the building is already in the owned list, it
                        // is first detached to this manager. The next step then places it into the
                        // list anew, whose compare function orders by GetOrderIndex.
                        if (force_rearrange && (building_animate_object.transform.parent == m_OwnedBuildingList.transform)) {
                            building_animate_object.transform.SetParent(this.transform);
                        }
                        // Without a reorder, a building already in the owned list stays where it
                        // is.
                        if ((force_rearrange) || (building_animate_object.transform.parent != m_OwnedBuildingList.transform)) {
                            m_OwnedBuildingList.PlaceAnimateObject(building_animate_object);
                        }
                    }
                }
            }
            building.SetPurchaseVPCount(event_info.purchase_vp, m_BuildingVPConnectPrefab, m_BuildingVPTokenPrefab);
            building.SetAccumulateResourceCount(event_info.accumulate_resource);
            // The icon and tray appear only when the Material count is above zero. Here the
            // owned-tray prefab is always used, whatever the building's location.
            building.ShowAuxiliaryResourceIcon(event_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0);
            if (event_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0)
            {
                building.ShowAuxiliaryResourceTray(m_AuxiliaryResourceTrayOwnedPrefab);
            }
            else
            {
                building.HideAuxiliaryResourceTray();
            }
            building.SetAuxiliaryResourceCounts(event_info.auxiliary_resources);
			building.gameObject.SetActive(true);
            // Contains guards against duplicates, because the same building receives many events.
            if (!m_ActiveBuildingList.Contains(building))
            {
                m_ActiveBuildingList.Add(building);
            }
			if (m_AnimationManager != null) {
				building.RebuildAnimationManager(m_AnimationManager);
			}
        }

    }

    /// <summary>
    /// Updates only resource visuals. The lookup does not create, so an id with no registered
    /// building is ignored.
    /// </summary>
    private void HandleBuildingAuxiliaryResources(IntPtr event_buffer, GameEventFeedback event_feedback)
    {
        GameEvent.BuildingAuxiliaryResources event_info = (GameEvent.BuildingAuxiliaryResources)Marshal.PtrToStructure(event_buffer, typeof(GameEvent.BuildingAuxiliaryResources));
        WaterdeepBuilding building = GetBuildingByInstanceID(event_info.cardinplay_instance_id);

        if (building != null)
        {
            // A building from the serialized default list is one of the fixed map buildings and
            // gets the map tray; any other building gets the owned tray.
            bool show_building_map = false;
            if (m_DefaultBuildingList != null)
            {
                for (int ndx = 0; ndx < m_DefaultBuildingList.Length; ++ndx)
                {
                    if (m_DefaultBuildingList[ndx] == building)
                    {
                        show_building_map = true;
                        break;
                    }
                }
            }
            building.ShowAuxiliaryResourceIcon(event_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0);
            if (event_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0)
            {
                building.ShowAuxiliaryResourceTray( show_building_map ? m_AuxiliaryResourceTrayMapPrefab : m_AuxiliaryResourceTrayOwnedPrefab );
            }
            else
            {
                building.HideAuxiliaryResourceTray();
            }
            building.SetAuxiliaryResourceCounts(event_info.auxiliary_resources);
        }
    }

    private void HandleUpdateWaterdeepHarbor(IntPtr event_buffer, GameEventFeedback event_feedback)
    {
        GameEvent.UpdateWaterdeepHarbor event_info = (GameEvent.UpdateWaterdeepHarbor)Marshal.PtrToStructure(event_buffer, typeof(GameEvent.UpdateWaterdeepHarbor));
        UpdateWaterdeepHarbor(event_info);
    }

    /// <summary>
    /// Shared by the event handler and RebuildWaterdeepHarbor. The banner is shown when the closed
    /// flag is non-zero.
    /// </summary>
    private void UpdateWaterdeepHarbor(GameEvent.UpdateWaterdeepHarbor harbor_event) {
        if (m_WaterdeepHarborBanner != null) {
            m_WaterdeepHarborBanner.SetActive(harbor_event.waterdeep_harbor_closed != 0);
        }
        // Reads exactly three slots, so both struct arrays must hold at least three entries. A
        // slot id with no registered building is skipped, because this lookup never creates one.
        for (int ndx = 0; ndx < 3; ++ndx) {
            ushort harbor_instance_id = harbor_event.waterdeep_harbor_instance_id[ndx];
            WaterdeepBuilding harbor = GetBuildingByInstanceID(harbor_instance_id);
            if (harbor != null) {
                harbor.SetWaterdeepHarbor(harbor_event.waterdeep_harbor_open[ndx] != 0);
            }
        }
    }

    /// <summary>
    /// Re-applies identity only: name, instance id, source card and owner with faction sprite.
    /// Callers set VP, resources and placement afterward, and clear the destroyed flag.
    /// </summary>
    public void RebuildWaterdeepBuilding(WaterdeepBuilding building, GameData.BuildingData building_info) {
        building.name = "[Building] " + building_info.building_name;
        building.SetBuildingInstanceID(building_info.building_instance_id);
        building.SetBuildingName(building_info.building_name);
        if (m_CardManager != null) {
            // The card is looked up through the card manager by its instance id. A missing card
            // manager, card object or WaterdeepCard component leaves the source card unchanged.
            GameObject source_card_object = m_CardManager.GetCardFromInstanceID(building_info.sourcecard_instance_id, true);
            if (source_card_object != null) {
                WaterdeepCard card = source_card_object.GetComponent<WaterdeepCard>();
                if (card != null) {
                    building.SetSourceCard(card);
                }
            }
        }

        Sprite building_faction_sprite = GetBuildingFactionSprite(building_info.owner_faction_index);
        building.SetOwner(building_info.owner_index, building_info.owner_faction_index, building_faction_sprite);
    }

    /// <summary>
    /// Full resync of every building in play. The previous active list becomes a pending-removal
    /// list, and each building the library still reports is struck off it and added to a fresh
    /// active list. Whatever remains at the end is destroyed.
    /// </summary>
    public void RebuildBuildingList() {

        List<WaterdeepBuilding> old_building_list = m_ActiveBuildingList;

        m_ActiveBuildingList = new List<WaterdeepBuilding>();

        int[] instance_list = new int[k_maxBuildingCount];
        // Both arrays are pinned so the native library can write into them through raw pointers.
        // Each handle is freed after the loop.
        GCHandle instance_list_handle = GCHandle.Alloc(instance_list, GCHandleType.Pinned);
        IntPtr instance_list_ptr = instance_list_handle.AddrOfPinnedObject();
        int instance_count = WaterdeepLib.GetInstanceList((int)GameData.DataType.BuildingInPlay, 0, instance_list_ptr, k_maxBuildingCount);

        byte[] data_buffer = new byte[k_maxDataSize];
        GCHandle data_handle = GCHandle.Alloc(data_buffer, GCHandleType.Pinned);
        IntPtr data_ptr = data_handle.AddrOfPinnedObject();

        for (int ndx = 0; ndx < instance_count; ++ndx) {

            int building_instance_id = instance_list[ndx];
            WaterdeepLib.GetInstanceData((int)GameData.DataType.BuildingInPlay, building_instance_id, data_ptr, 512);
            GameData.BuildingData building_info = (GameData.BuildingData)Marshal.PtrToStructure(data_ptr, typeof(GameData.BuildingData));
            // The data is used only when the struct carries the requested id. Otherwise the id is
            // skipped, and a building still in the old list will be destroyed below.
            if (building_info.building_instance_id == building_instance_id)
            {
                string building_name = building_info.building_name;
                bool found = false;
                if (m_DefaultBuildingList != null)
                {
                    // Fixed map buildings are matched by name, not id, because they exist in the
                    // scene before the library assigns their instance ids.
                    for (int default_ndx = 0; default_ndx < m_DefaultBuildingList.Length; ++default_ndx)
                    {
                        WaterdeepBuilding building = m_DefaultBuildingList[default_ndx];
                        if (building.GetBuildingName() == building_name)
                        {
                            building.SetBuildingInstanceID(building_info.building_instance_id);
                            building.SetSourceCardInstanceID(building_info.sourcecard_instance_id);
                            DragTargetZone drag_zone = building.GetComponent<DragTargetZone>();
                            if (drag_zone != null)
                            {
                                // This call sits behind a null check on the zone only, so
                                // m_DragManager must be assigned whenever a default building has a
                                // DragTargetZone.
                                m_DragManager.AddAdditionalDragTargetZone(drag_zone);
                            }
                            building.SetPurchaseVPCount(building_info.purchase_vp, m_BuildingVPConnectPrefab, m_BuildingVPTokenPrefab);
                            building.SetAccumulateResourceCount(building_info.accumulate_resource);
                            building.ShowAuxiliaryResourceIcon(building_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0);
                            if (building_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0)
                            {
                                building.ShowAuxiliaryResourceTray(m_AuxiliaryResourceTrayMapPrefab);
                            }
                            else
                            {
                                building.HideAuxiliaryResourceTray();
                            }
                            building.SetAuxiliaryResourceCounts(building_info.auxiliary_resources);
                            old_building_list.Remove(building);
                            if (!m_ActiveBuildingList.Contains(building))
                            {
                                m_ActiveBuildingList.Add(building);
                            }
                            // Remove then Add, because Hashtable.Add throws on a key that is
                            // already present.
                            m_MasterBuildingList.Remove(building_instance_id);
                            m_MasterBuildingList.Add(building_instance_id, building);
                            found = true;
                            break;
                        }
                    }
                }
                if(!found)
                {
                    // Buildings not on the map are found or created by id. Ones previously marked
                    // destroyed are given their identity back before their state is refreshed.
                    WaterdeepBuilding building = GetBuildingByInstanceID(building_instance_id, true);
                    if (building != null)
                    {
                        if(building.IsDestroyed()) {
                            RebuildWaterdeepBuilding(building, building_info);
                            building.SetIsDestroyed(false);
                        }
                        building.SetPurchaseVPCount(building_info.purchase_vp, m_BuildingVPConnectPrefab, m_BuildingVPTokenPrefab);
                        building.SetAccumulateResourceCount(building_info.accumulate_resource);
                        building.ShowAuxiliaryResourceIcon(building_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0);
                        if (building_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0)
                        {
                            building.ShowAuxiliaryResourceTray(m_AuxiliaryResourceTrayOwnedPrefab);
                        }
                        else
                        {
                            building.HideAuxiliaryResourceTray();
                        }
                        building.SetAuxiliaryResourceCounts(building_info.auxiliary_resources);
                        old_building_list.Remove(building);
                        if (!m_ActiveBuildingList.Contains(building))
                        {
                            m_ActiveBuildingList.Add(building);
                        }
                    }
                }
            }
        }
        data_handle.Free();
        instance_list_handle.Free();

        // Buildings left here were active before but not reported now. Each is unowned, unlinked
        // from its card, dropped from the master list and destroyed at once, so a later event for
        // that id creates a new object.
        while(old_building_list.Count > 0) {
            WaterdeepBuilding old_building = old_building_list[0];
            old_building.SetOwner(0, -1, null);
            old_building.SetSourceCard(null);
            old_building_list.Remove(old_building);

            m_MasterBuildingList.Remove(old_building.GetBuildingInstanceID());
            UnityEngine.Object.DestroyImmediate(old_building.gameObject);
        }
    }

    /// <summary>
    /// Parks each hall building under this manager and hides it. It stays in the master and active
    /// lists.
    /// </summary>
    public void ClearBuildersHall() {

        for (int ndx = 0; ndx < m_BuildersHall.Length; ++ndx)
        {
            WaterdeepBuilding building = m_BuildersHall[ndx];
            if (building != null)
            {
                building.transform.SetParent(this.transform);
                building.gameObject.SetActive(false);
                m_BuildersHall[ndx] = null;
            }
        }

    }

    /// <summary>
    /// Reparenting removes a child from the owned list, so the next child shifts into the same
    /// index. With three children, the loop runs three times at index 0. The index advances only in
    /// the branch where the child's GameObject compares as null.
    /// </summary>
    public void ClearOwnedBuildingList() {

        if (m_OwnedBuildingList == null) {
            return;
        }

        int child_index = 0;
        while (child_index < m_OwnedBuildingList.transform.childCount) {
            GameObject child_object = m_OwnedBuildingList.transform.GetChild(child_index).gameObject;
            if (child_object != null) {
                child_object.transform.SetParent(this.transform); 
                child_object.SetActive(false);
            } else {
                child_index++;
            }
        }
    }

    public void ClearBuildings() {
        ClearBuildersHall();
        ClearOwnedBuildingList();
    }

    /// <summary>
    /// Empties the hall, then refills it from the native Builders list, where each list position is
    /// a hall slot. Building data is still fetched as BuildingInPlay.
    /// </summary>
    public void RebuildBuildersHall() {

        ClearBuildersHall();

        byte[] data_buffer = new byte[k_maxDataSize];
        GCHandle data_handle = GCHandle.Alloc(data_buffer, GCHandleType.Pinned);
        IntPtr data_ptr = data_handle.AddrOfPinnedObject();

        int[] instance_list = new int[k_maxBuildingCount];
        GCHandle instance_list_handle = GCHandle.Alloc(instance_list, GCHandleType.Pinned);
        IntPtr instance_list_ptr = instance_list_handle.AddrOfPinnedObject();
        int instance_count = WaterdeepLib.GetInstanceList((int)GameData.DataType.Builders, 0, instance_list_ptr, k_maxBuildingCount);

        for (int ndx = 0; ndx < instance_count; ++ndx) {

            int building_instance_id = instance_list[ndx];
            // An id of 0 marks an empty hall slot.
            if(building_instance_id == 0) {
                m_BuildersHall[ndx] = null;
                continue;
            }

            WaterdeepBuilding building = GetBuildingByInstanceID(building_instance_id, true);
            if (building != null)
            {
                WaterdeepLib.GetInstanceData((int)GameData.DataType.BuildingInPlay, building_instance_id, data_ptr, k_maxDataSize);
                GameData.BuildingData building_info = (GameData.BuildingData)Marshal.PtrToStructure(data_ptr, typeof(GameData.BuildingData));
                // A building marked destroyed by an earlier removal event is revived here before
                // its state is refreshed.
                if(building.IsDestroyed()) {
                    RebuildWaterdeepBuilding(building, building_info);
                    building.SetIsDestroyed(false);
                }
                building.SetOrderIndex(building_info.order_id);
                // The list position ndx indexes both m_BuilderHallLocations and m_BuildersHall, so
                // the native list must stay within both array lengths.
                if (m_BuilderHallLocations[ndx] != null) {
                    AnimateObject building_animate_object = building.GetComponent<AnimateObject>();
                    if (building_animate_object != null)
                    {
                        m_BuilderHallLocations[ndx].PlaceAnimateObject(building_animate_object);
                    }
                }
                // The building's source card is placed onto the building's own
                // WaterdeepAnimationLocator and shown, so it travels with the building.
                CardObject card = building.GetSourceCard();
                if (card != null) {
                    AnimateObject card_animate_object = card.GetComponent<AnimateObject>();
                    if (card_animate_object != null) {
                        WaterdeepAnimationLocator card_locator = building.GetComponent<WaterdeepAnimationLocator>();
                        if (card_locator != null) {
                            card_locator.PlaceAnimateObject(card_animate_object);
                            card_animate_object.gameObject.SetActive(true);
                        }
                    }
                }
                // A mismatched id means the data did not describe this building, so VP and
                // accumulated resources are reset to zero instead.
                if (building_info.building_instance_id == building_instance_id)
                {
                    building.SetPurchaseVPCount(building_info.purchase_vp, m_BuildingVPConnectPrefab, m_BuildingVPTokenPrefab);
                    building.SetAccumulateResourceCount(building_info.accumulate_resource);
                }
                else
                {
                    building.SetPurchaseVPCount(0, null, null);
                    building.SetAccumulateResourceCount(0);
                }
                building.ShowAuxiliaryResourceIcon(building_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0);
                if (building_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0)
                {
                    building.ShowAuxiliaryResourceTray(m_AuxiliaryResourceTrayOwnedPrefab);
                }
                else
                {
                    building.HideAuxiliaryResourceTray();
                }
                building.SetAuxiliaryResourceCounts(building_info.auxiliary_resources);
                // Hall buildings have no owner, matching the owner_index 0 case in
                // HandleBuildingInPlay.
                building.SetOwner (0, -1, null);
                building.gameObject.SetActive(true);
            }
            // The slot is written even when the lookup failed, so a failed creation leaves that
            // slot null.
            m_BuildersHall[ndx] = building;
            if (building != null && !m_ActiveBuildingList.Contains(building))
            {
                m_ActiveBuildingList.Add(building);
            }
        }
        instance_list_handle.Free();
        data_handle.Free();

    }

    /// <summary>
    /// Empties the owned display, then refills it from the native OwnedBuildings list. Each
    /// building is created if needed, revived if destroyed, placed into the sorted owned list and
    /// given its card and state.
    /// </summary>
    public void RebuildOwnedBuildingList() {

        ClearOwnedBuildingList();

        byte[] data_buffer = new byte[k_maxDataSize];
        GCHandle data_handle = GCHandle.Alloc(data_buffer, GCHandleType.Pinned);
        IntPtr data_ptr = data_handle.AddrOfPinnedObject();

        int[] instance_list = new int[k_maxBuildingCount];
        GCHandle instance_list_handle = GCHandle.Alloc(instance_list, GCHandleType.Pinned);
        IntPtr instance_list_ptr = instance_list_handle.AddrOfPinnedObject();
        int instance_count = WaterdeepLib.GetInstanceList((int)GameData.DataType.OwnedBuildings, 0, instance_list_ptr, k_maxBuildingCount);

        for (int ndx = 0; ndx < instance_count; ++ndx) {

            int building_instance_id = instance_list[ndx];

            WaterdeepBuilding building = GetBuildingByInstanceID(building_instance_id, true);
            if (building != null)
            {
                WaterdeepLib.GetInstanceData((int)GameData.DataType.BuildingInPlay, building_instance_id, data_ptr, k_maxDataSize);
                GameData.BuildingData building_info = (GameData.BuildingData)Marshal.PtrToStructure(data_ptr, typeof(GameData.BuildingData));
                if(building.IsDestroyed()) {
                    RebuildWaterdeepBuilding(building, building_info);
                    building.SetIsDestroyed(false);
                }
                building.SetOrderIndex(building_info.order_id);
				AnimateObject building_animate_object = building.GetComponent<AnimateObject>();
				if(building_animate_object != null)
				{
					// Unlike ClearOwnedBuildingList, this has no null check, so
					// m_OwnedBuildingList must be assigned for this rebuild.
					m_OwnedBuildingList.PlaceAnimateObject(building_animate_object);
				}
                CardObject card = building.GetSourceCard();
                if (card != null) {
                    AnimateObject card_animate_object = card.GetComponent<AnimateObject>();
                    if (card_animate_object != null) {
                        WaterdeepAnimationLocator card_locator = building.GetComponent<WaterdeepAnimationLocator>();
                        if (card_locator != null) {
                            card_locator.PlaceAnimateObject(card_animate_object);
                            card_animate_object.gameObject.SetActive(true);
                        }
                    }
                }
                // Owner and faction sprite come from the data only when the ids match. Otherwise
                // the building is shown unowned with zero VP and accumulation.
                if (building_info.building_instance_id == building_instance_id)
                {
                    Sprite building_faction_sprite = GetBuildingFactionSprite(building_info.owner_faction_index);
                    building.SetOwner(building_info.owner_index, building_info.owner_faction_index, building_faction_sprite);

                    building.SetPurchaseVPCount(building_info.purchase_vp, m_BuildingVPConnectPrefab, m_BuildingVPTokenPrefab);
                    building.SetAccumulateResourceCount(building_info.accumulate_resource);
                }
                else
                {
                    building.SetOwner (0, -1, null);
                    building.SetPurchaseVPCount(0, null, null);
                    building.SetAccumulateResourceCount(0);
                }
                building.ShowAuxiliaryResourceIcon(building_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0);
                if (building_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0)
                {
                    building.ShowAuxiliaryResourceTray(m_AuxiliaryResourceTrayOwnedPrefab);
                }
                else
                {
                    building.HideAuxiliaryResourceTray();
                }
                building.SetAuxiliaryResourceCounts(building_info.auxiliary_resources);
                building.gameObject.SetActive(true);
            }
            if (building != null && !m_ActiveBuildingList.Contains(building))
            {
                m_ActiveBuildingList.Add(building);
            }
        }
        instance_list_handle.Free();
        data_handle.Free();
    }

    /// <summary>
    /// Pulls the current harbor state from the library into the same struct the event delivers,
    /// then reuses the event path to apply it.
    /// </summary>
    public void RebuildWaterdeepHarbor() {

        byte[] data_buffer = new byte[k_maxDataSize];
        GCHandle data_handle = GCHandle.Alloc(data_buffer, GCHandleType.Pinned);
        IntPtr data_ptr = data_handle.AddrOfPinnedObject();

        WaterdeepLib.GetWaterdeepHarborStatus(data_ptr, k_maxDataSize);
        GameEvent.UpdateWaterdeepHarbor event_info = (GameEvent.UpdateWaterdeepHarbor)Marshal.PtrToStructure(data_ptr, typeof(GameEvent.UpdateWaterdeepHarbor));

        UpdateWaterdeepHarbor(event_info);

        data_handle.Free();
    }

    /// <summary>
    /// Registers each hall locator under AnimationType.BuilderHall by slot index, then forwards to
    /// every active building. Nothing happens before Awake has created the active list.
    /// </summary>
    public void RebuildAnimationManager(AnimationManager animation_manager)
    {
        if (m_ActiveBuildingList != null)
        {
			if (m_BuilderHallLocations != null) {
				for (int ndx = 0; ndx < m_BuilderHallLocations.Length; ++ndx)
			    {
					if (m_BuilderHallLocations[ndx] != null) {
						animation_manager.SetAnimationLocator (AnimationType.BuilderHall, ndx, m_BuilderHallLocations[ndx]);
					}
			    }
			}
            for (int ndx = 0; ndx < m_ActiveBuildingList.Count; ++ndx)
            {
                if (m_ActiveBuildingList[ndx] != null)
                {
                    m_ActiveBuildingList[ndx].RebuildAnimationManager(animation_manager);
                }
            }
        }
    }

	/// <summary>
	/// Instantiates and registers a new building for an id. It returns null when no prefab is set,
	/// or when the library's data does not carry that id, so unknown ids never create objects.
	/// Owner and placement are left to the caller, and the building is not added to the active
	/// list.
	/// </summary>
	public WaterdeepBuilding CreateBuildingInPlay(int building_instance_id) {

		if (m_BuildingInPlayPrefab == null) {
			return null;
		}

		WaterdeepBuilding building = null;
		byte[] data_buffer = new byte[k_maxDataSize];
		GCHandle data_handle = GCHandle.Alloc(data_buffer, GCHandleType.Pinned);
		IntPtr data_ptr = data_handle.AddrOfPinnedObject();

		WaterdeepLib.GetInstanceData((int)GameData.DataType.BuildingInPlay, building_instance_id, data_ptr, k_maxDataSize);
		GameData.BuildingData building_info = (GameData.BuildingData)Marshal.PtrToStructure(data_ptr, typeof(GameData.BuildingData));

		// This check stops the marshalled data of a different or unknown instance from producing a
		// building.
		if (building_info.building_instance_id == building_instance_id) {

			GameObject building_object = Instantiate(m_BuildingInPlayPrefab);
			if (building_object != null) {
				building = building_object.GetComponent<WaterdeepBuilding>();
				if (building != null) {

					building.name = "[Building] " + building_info.building_name;
					building.SetBuildingInstanceID(building_instance_id);
					building.SetBuildingName(building_info.building_name);

					DragTargetZone drag_zone = building.GetComponent<DragTargetZone>();
					if (drag_zone != null)
					{
						// This has no null check on m_DragManager, so it must be assigned when the
						// prefab carries a DragTargetZone.
						m_DragManager.AddAdditionalDragTargetZone(drag_zone);
					}

					if (m_CardManager != null) {
                        GameObject source_card_object = m_CardManager.GetCardFromInstanceID(building_info.sourcecard_instance_id, true);
                        if (source_card_object != null) {
                            WaterdeepCard card = source_card_object.GetComponent<WaterdeepCard>();
                            if (card != null) {
                                building.SetSourceCard(card);
                            }
                        }
					}

                    building.SetPurchaseVPCount(building_info.purchase_vp, m_BuildingVPConnectPrefab, m_BuildingVPTokenPrefab);
                    building.SetAccumulateResourceCount(building_info.accumulate_resource);
                    building.ShowAuxiliaryResourceIcon(building_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0);
                    if (building_info.auxiliary_resources[(int)Consts.AuxiliaryResource.Material] > 0)
                    {
                        building.ShowAuxiliaryResourceTray(m_AuxiliaryResourceTrayOwnedPrefab);
                    }
                    else
                    {
                        building.HideAuxiliaryResourceTray();
                    }
                    building.SetAuxiliaryResourceCounts(building_info.auxiliary_resources);
                    // Registration makes later lookups return this object instead of creating
                    // another one.
                    m_MasterBuildingList.Remove(building_instance_id);
					m_MasterBuildingList.Add(building_instance_id, building);
				}
			}
		}
		data_handle.Free();

		return building;
	}

	/// <summary>
	/// The Hashtable indexer returns null for a missing key, so the cast yields null. Creation is
	/// attempted only when asked for, and CreateBuildingInPlay registers its result.
	/// </summary>
	public WaterdeepBuilding GetBuildingByInstanceID(int buildingInstanceID, bool bCreateIfNecessary = false) {
		WaterdeepBuilding building = (WaterdeepBuilding)m_MasterBuildingList[buildingInstanceID];
		if ((building == null) && bCreateIfNecessary) {
			building = CreateBuildingInPlay(buildingInstanceID);
		}
		return building;
	}

    /// <summary>
    /// Only buildings in the active list are highlighted; parked or removed ones are not.
    /// </summary>
    public void UpdateSelectionState(bool bHighlight) {
        foreach (WaterdeepBuilding building in m_ActiveBuildingList) {
            if (building != null) {
                building.UpdateSelectionState(bHighlight);
            }
        }
    }

	/// <summary>
	/// Comparison for the owned-building list. A placeholder resolves to its owner's building. An
	/// entry that is not a building sorts after every building: an unresolvable a returns 1, and an
	/// unresolvable b returns -1. When both are unresolvable, 1 is returned.
	/// </summary>
	public static int CustomSortOwnedBuildings(Transform a, Transform b) {
		WaterdeepBuilding building_a = a.GetComponent<WaterdeepBuilding>();
		if (building_a == null) {
			AnimatePlaceholder placeholder = a.GetComponent<AnimatePlaceholder>();
			if (placeholder == null) {
				return 1;
			}
			building_a = placeholder.GetOwner().GetComponent<WaterdeepBuilding>();
			if (building_a == null) {
				return 1;
			}
		}
        WaterdeepBuilding building_b = b.GetComponent<WaterdeepBuilding>();
        if (building_b == null) {
            AnimatePlaceholder placeholder = b.GetComponent<AnimatePlaceholder>();
            if (placeholder == null) {
                return -1;
            }
            building_b = placeholder.GetOwner().GetComponent<WaterdeepBuilding>();
            if (building_b == null) {
                return -1;
            }
        }
        // Order indices must be non-negative and distinct. Non-negative values also keep the
        // subtraction below from overflowing.
        Assert.IsTrue(building_a.GetOrderIndex() >= 0);
		Assert.IsTrue(building_b.GetOrderIndex() >= 0);
		Assert.IsTrue(building_a.GetOrderIndex() != building_b.GetOrderIndex());
		// Ascending by order index: indices 2 and 5 give -3, so building a comes first.
		return building_a.GetOrderIndex() - building_b.GetOrderIndex();
	}

}
