/*
 * Runs one player's tray, which holds at most one current worker under the active worker locator
 * and at most one draggable resource token under the resource locator. Native game events arrive
 * through GameEventBuffer as raw pointers. They are copied into structs and then assign or release
 * the worker. Animation callbacks re-parent the worker when it lands in this player's worker slot.
 * UpdateGameOptionsSelectionState reads the selectable game options and puts up a temporary or
 * real worker with its glow, or spawns the first selectable resource. Ending a drag on that
 * resource hands it to the animation manager or destroys it, and then refreshes the options.
 * Whenever both slots are empty, Update falls back to the next unassigned worker, but only after
 * SetPlayerIndex has stored a nonzero player index.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;

public class WaterdeepWorkerTray : MonoBehaviour {
	const int k_maxDataSize = 1024;

	/// <summary>
	/// A worker counts as still sitting in this tray when its transform parent is this locator;
	/// several methods test exactly that before sending a worker to limbo.
	/// </summary>
	[SerializeField] WaterdeepAnimationLocator m_ActiveWorkerLocator;
	[SerializeField] WaterdeepAnimationLocator m_ActiveResourceLocator;
	[SerializeField] WaterdeepWorkerManager m_WorkerManager;
	[SerializeField] WaterdeepAnimationManager m_AnimationManager;
	/// <summary>
	/// Handed to each spawned resource token so its drags go through the shared drag manager.
	/// </summary>
	[SerializeField] protected DragManager m_DragManager = null;
	[SerializeField] Image m_FactionImage;
	[SerializeField] GameObject m_ActiveWorkerGlow;

	/// <summary>
	/// One prefab per resource kind; UpdateGameOptionsSelectionState tries them in the order coin,
	/// cleric, fighter, rogue, wizard, skull.
	/// </summary>
	[SerializeField] GameObject m_PrefabResourceCoin;
	[SerializeField] GameObject m_PrefabResourceCleric;
	[SerializeField] GameObject m_PrefabResourceFighter;
	[SerializeField] GameObject m_PrefabResourceRogue;
	[SerializeField] GameObject m_PrefabResourceWizard;
	[SerializeField] GameObject m_PrefabResourceSkull;

	/// <summary>
	/// Passed to GetUnassignedWorker; while it is zero, FindNextAvailableWorker does nothing.
	/// </summary>
	int m_PlayerIndex;
	/// <summary>
	/// Compared against the player instance fields of incoming events and animations to tell this
	/// player's traffic from other players'.
	/// </summary>
	int m_PlayerInstanceID;
	int m_FactionIndex;
	Sprite m_FactionSprite;

	WaterdeepWorker m_CurrentWorker;
	WaterdeepResource m_CurrentResource;

	void Awake() {
		// Always start with highlight glow off
		if (m_ActiveWorkerGlow != null) {
			m_ActiveWorkerGlow.SetActive(false);
		}
	}

	/// <summary>
	/// Must run before events arrive, since every handler filters on the instance ID stored here.
	/// </summary>
	public void SetPlayerIndex(int playerIndex, int playerInstanceID) {
		m_PlayerIndex = playerIndex;
		m_PlayerInstanceID = playerInstanceID;
	}
	
	public int GetFactionIndex() {
		return m_FactionIndex;
	}

	/// <summary>
	/// The stored faction index is later used to build temporary workers; a null sprite leaves the
	/// current image unchanged.
	/// </summary>
	public void SetFactionIndex(int faction_index, Sprite factionSprite) {
		m_FactionIndex = faction_index;
		m_FactionSprite = factionSprite;
		if (m_FactionImage != null && m_FactionSprite != null) {
			m_FactionImage.sprite = m_FactionSprite;
		}
	}

	/// <summary>
	/// A null buffer registers nothing, so the tray then never reacts to assignment or worker
	/// animation events.
	/// </summary>
	public void RegisterEventHandlers(GameEventBuffer game_event_buffer) {
		if (game_event_buffer == null) {
			return;
		}
		game_event_buffer.RegisterEventHandler(
			(int)GameEvent.OUTPUT_EVENT_ID.ASSIGNING_AGENT,
			new UnityAction<IntPtr, GameEventFeedback>(HandleEventAssigningAgent)
			);
		game_event_buffer.RegisterEventHandler(
			(int)GameEvent.OUTPUT_EVENT_ID.ANIMATION_WORKER,
			new UnityAction<IntPtr, GameEventFeedback>(HandleEventAnimationWorker)
			);
	}

	/// <summary>
	/// Hooks whichever manager is passed in, which need not be the serialized m_AnimationManager
	/// used elsewhere.
	/// </summary>
	public void SetupAnimationManager(WaterdeepAnimationManager animation_manager) {
		if (animation_manager != null) {
			animation_manager.AddOnBeginAnimationCallback(new AnimationManager.AnimationManagerCallback(OnBeginAnimation));
			animation_manager.AddOnEndAnimationCallback(new AnimationManager.AnimationManagerCallback(OnEndAnimation));
		}
	}

	/// <summary>
	/// When the current worker starts any animation, the options are refreshed with highlight on;
	/// that refresh may swap or release the worker.
	/// </summary>
	void OnBeginAnimation(AnimateObject animateObject, int sourceLocatorIndex, int sourceLocatorInstanceID, int destinationLocatorIndex, int destinationLocatorInstanceID) {
		if (m_CurrentWorker != null) {
			AnimateObject c_animate_object = m_CurrentWorker.GetComponent<AnimateObject>();
			if (animateObject == c_animate_object) {
				UpdateGameOptionsSelectionState(true);
			}
		}
	}

	/// <summary>
	/// Acts only when the current worker has arrived at this player's worker slot, and re-parents
	/// it if the animation left it under another transform.
	/// </summary>
	void OnEndAnimation(AnimateObject animateObject, int sourceLocatorIndex, int sourceLocatorInstanceID, int destinationLocatorIndex, int destinationLocatorInstanceID) {
		if (m_CurrentWorker != null) {
			AnimateObject c_animate_object = m_CurrentWorker.GetComponent<AnimateObject>();
			if (animateObject == c_animate_object && destinationLocatorIndex == (int)WaterdeepLib.ANIMATION_LOCATION.PLAYER_WORKER && destinationLocatorInstanceID == m_PlayerInstanceID) {
				// Make sure the worker is attached to the animation locator
				if (m_ActiveWorkerLocator != null && m_CurrentWorker.transform.parent != m_ActiveWorkerLocator.transform) {
					m_ActiveWorkerLocator.PlaceAnimateObject(c_animate_object, true, true, true);
				}
			}
		}
	}

	/// <summary>
	/// Adopts the agent the native side says is being assigned for this player, first setting aside
	/// whatever worker the tray held.
	/// </summary>
	void HandleEventAssigningAgent(IntPtr event_buffer, GameEventFeedback event_feedback) {
		GameEvent.AssigningAgent assign_agent = (GameEvent.AssigningAgent)Marshal.PtrToStructure(event_buffer, typeof(GameEvent.AssigningAgent));
		// Assignments for other players are ignored.
		if (assign_agent.assign_player_instance_id != m_PlayerInstanceID) {
			return;
		}

		if (m_CurrentWorker != null) {
			// The same worker is already current, so nothing is re-placed.
			if (assign_agent.assign_agent_instance_id == m_CurrentWorker.GetWorkerInstanceID()) {
				return;
			}
			else {
				// Return the worker to the player
				if (m_CurrentWorker.IsTemporaryWorker() == false && m_CurrentWorker.transform.parent == m_ActiveWorkerLocator.transform) {
					m_WorkerManager.PlacWorkerInWorkerLimbo(m_CurrentWorker);
				}
				ReleaseCurrentWorker();
			}
		}

		GameObject new_worker = m_WorkerManager.GetWorkerFromInstanceID(assign_agent.assign_agent_instance_id, true);
		if (new_worker != null) {
			m_CurrentWorker = new_worker.GetComponent<WaterdeepWorker>();
			if (m_CurrentWorker != null) {
				AnimateObject c_animate_object = m_CurrentWorker.GetComponent<AnimateObject>();
				if (c_animate_object != null) {
					bool placeInWorkerSlot = true;
					// A worker already animating toward this player's slot is left alone;
					// OnEndAnimation parents it once it arrives.
					if (c_animate_object.IsAnimating()) {
						// Do not place worker if already animating there
						AnimationEntry current_animation = m_AnimationManager.GetCurrentAnimationEntry(c_animate_object);
						if (current_animation != null) {
							if (current_animation.m_DestinationLocatorIndex == (int)WaterdeepLib.ANIMATION_LOCATION.PLAYER_WORKER && current_animation.m_DestinationLocatorInstanceID == m_PlayerInstanceID) {
								placeInWorkerSlot = false;
							}
						}
					}
					if (placeInWorkerSlot) {
						m_ActiveWorkerLocator.PlaceAnimateObject(c_animate_object, true, true, true);
					}
				}
				m_CurrentWorker.gameObject.SetActive(true);
			}

			// Assignment turns the glow off; UpdateGameOptionsSelectionState is what turns it back
			// on.
			if (m_ActiveWorkerGlow != null) {
				m_ActiveWorkerGlow.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Releases the current worker in two cases: when any worker animates into this player's worker
	/// slot, or when the current worker leaves this player's waiting-for-command location.
	/// </summary>
	void HandleEventAnimationWorker(IntPtr event_buffer, GameEventFeedback event_feedback) {
		GameEvent.OutputEventAnimationWorker output_event = (GameEvent.OutputEventAnimationWorker)Marshal.PtrToStructure(event_buffer, typeof(GameEvent.OutputEventAnimationWorker));

		if (m_CurrentWorker != null) {
			if (output_event.animation_destination_location == (int)WaterdeepLib.ANIMATION_LOCATION.PLAYER_WORKER && output_event.animation_destination_instance_id == m_PlayerInstanceID) {
				// Only the reference is cleared here (a temporary worker is also returned), so
				// Update or the next refresh picks the worker up again.
				ReleaseCurrentWorker();
			}
			else if (output_event.worker_instance_id == m_CurrentWorker.GetWorkerInstanceID() && output_event.animation_source_location == (int)WaterdeepLib.ANIMATION_LOCATION.WAITING_FOR_COMMAND && output_event.animation_source_instance_id == m_PlayerInstanceID) {
				ReleaseCurrentWorker();
				if (m_ActiveWorkerGlow != null) {
					m_ActiveWorkerGlow.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Pulls this player's next unassigned worker into the slot using the same placement rule as
	/// assignment; m_CurrentWorker stays null if none is free, and the glow is switched off either
	/// way.
	/// </summary>
	void FindNextAvailableWorker() {
		if (m_WorkerManager != null && m_PlayerIndex != 0) {
			m_CurrentWorker = m_WorkerManager.GetUnassignedWorker(m_PlayerIndex);
			if (m_CurrentWorker != null) {
				AnimateObject c_animate_object = m_CurrentWorker.GetComponent<AnimateObject>();
				if (c_animate_object != null) {
					bool placeInWorkerSlot = true;
					if (c_animate_object.IsAnimating()) {
						// Do not place worker if already animating there
						AnimationEntry current_animation = m_AnimationManager.GetCurrentAnimationEntry(c_animate_object);
						if (current_animation != null) {
							if (current_animation.m_DestinationLocatorIndex == (int)WaterdeepLib.ANIMATION_LOCATION.PLAYER_WORKER && current_animation.m_DestinationLocatorInstanceID == m_PlayerInstanceID) {
								placeInWorkerSlot = false;
							}
						}
					}
					if (placeInWorkerSlot) {
						m_ActiveWorkerLocator.PlaceAnimateObject(c_animate_object, true, true, true);
					}
				}
				m_CurrentWorker.gameObject.SetActive(true);
			}

			if (m_ActiveWorkerGlow != null) {
				m_ActiveWorkerGlow.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Spawns a resource token from the prefab, places it in the resource slot, wires its drag
	/// callbacks and tags it with the game option it plays; returns null when the prefab has no
	/// WaterdeepResource component.
	/// </summary>
	WaterdeepResource CreatePlaceResource(GameObject prefab, int option_index) {
		Assert.IsNotNull<WaterdeepAnimationLocator>(m_ActiveResourceLocator);
		Assert.IsNotNull<GameObject>(prefab);

		GameObject new_resource = Instantiate(prefab);
		Assert.IsNotNull<GameObject>(new_resource);

		AnimateObject animate_object = new_resource.GetComponent<AnimateObject>();
		if (animate_object != null) {
			// The animation manager is attached before placement, so the placement call can
			// already use it.
			if (m_AnimationManager != null) {
				animate_object.SetAnimationManager(m_AnimationManager);
			}
			m_ActiveResourceLocator.PlaceAnimateObject(animate_object, true, true, true);
		}
		// Scale is forced to one after placement.
		new_resource.transform.localScale = Vector3.one;
		new_resource.SetActive(true);

		DragObject drag_object = new_resource.GetComponent<DragObject>();
		if (drag_object != null) {
			// Hook the drag manager first
			if (m_DragManager != null) {
				drag_object.SetDragManager(m_DragManager);
			}
			// Want notification at the time the end drag callback is activated
			drag_object.AddOnEndDragCallback(new DragObject.DragObjectCallback(EndDragResourceCallback));
		}

		WaterdeepResource waterdeep_resource = new_resource.GetComponent<WaterdeepResource>();
		if (waterdeep_resource != null) {
			waterdeep_resource.SetGameOptionIndex(option_index);
			waterdeep_resource.SetIsDraggable(true);
		}

		return waterdeep_resource;
	}

	/// <summary>
	/// Polls every frame: while both slots are empty, it keeps trying to fetch an unassigned
	/// worker, so a worker freed later appears without any event.
	/// </summary>
	public void Update() {
		if (m_CurrentWorker == null && m_CurrentResource == null) {
			FindNextAvailableWorker();
		}
	}

	/// <summary>
	/// Rebuilds the tray from the currently selectable game options; bHighlight only controls the
	/// highlight of a newly spawned resource token.
	/// </summary>
	public void UpdateGameOptionsSelectionState(bool bHighlight) {
		if (m_WorkerManager != null && GameOptions.IsSelectableHint((int)WaterdeepLib.GAME_OPTION_ID.ASSIGN_AGENT)) {

			// Example: a real worker sits in the tray and assigning an agent is selectable, so
			// that worker goes to limbo and a temporary worker of this faction takes its place. A
			// temporary worker that is already current is kept and re-placed.
			if (m_CurrentWorker != null && m_CurrentWorker.IsTemporaryWorker() == false) {
				// Return the worker to the player
				if (m_CurrentWorker.transform.parent == m_ActiveWorkerLocator.transform) {
					m_WorkerManager.PlacWorkerInWorkerLimbo(m_CurrentWorker);
				}
				ReleaseCurrentWorker();
			}
			if (m_CurrentWorker == null) {
				m_CurrentWorker = m_WorkerManager.CreateTemporaryWorker(m_PlayerInstanceID, m_FactionIndex);
			}

			// Make sure the worker is parented
			AnimateObject c_animate_object = m_CurrentWorker.GetComponent<AnimateObject>();
			if (c_animate_object != null) {
				m_ActiveWorkerLocator.PlaceAnimateObject(c_animate_object, true, true, true);
			}

			m_CurrentWorker.gameObject.SetActive(true);
			// Full opaque white is the tint applied when the worker becomes selectable.
			m_CurrentWorker.SetSelectable(true, new Color32(255,255,255,255));

			if (m_ActiveWorkerGlow != null) {
				m_ActiveWorkerGlow.SetActive(true);
			}
		}
		
		// A token is offered only when none is already out, so repeated refreshes do not stack
		// copies; of several selectable kinds, the first one listed is offered.
		if (m_CurrentResource == null) {
			if (GameOptions.IsSelectableHint((int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_GOLD)) {
				m_CurrentResource = CreatePlaceResource(m_PrefabResourceCoin, (int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_GOLD);
				if (m_CurrentResource != null) {
					// Gold tokens carry a value of 2; each other kind below carries 1.
					m_CurrentResource.SetResourceValue((int)WaterdeepLib.RESOURCE_TYPE.GOLD, 2);
					// Spawning a token clears the worker reference and hands back a temporary
					// worker, so the tray offers the token instead of an agent.
					ReleaseCurrentWorker();
					m_CurrentResource.ActivateHighlight(bHighlight);
					DragObject drag_object = m_CurrentResource.GetComponent<DragObject>();
					if (drag_object != null) {
						drag_object.SetIsDraggable(true);
					}
				}
			}
			if (m_CurrentResource == null && GameOptions.IsSelectableHint((int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_CLERIC)) {
				m_CurrentResource = CreatePlaceResource(m_PrefabResourceCleric, (int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_CLERIC);
				if (m_CurrentResource != null) {
					m_CurrentResource.SetResourceValue((int)WaterdeepLib.RESOURCE_TYPE.CLERIC, 1);
					ReleaseCurrentWorker();
					m_CurrentResource.ActivateHighlight(bHighlight);
					DragObject drag_object = m_CurrentResource.GetComponent<DragObject>();
					if (drag_object != null) {
						drag_object.SetIsDraggable(true);
					}
				}
			}
			if (m_CurrentResource == null && GameOptions.IsSelectableHint((int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_FIGHTER)) {
				m_CurrentResource = CreatePlaceResource(m_PrefabResourceFighter, (int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_FIGHTER);
				if (m_CurrentResource != null) {
					m_CurrentResource.SetResourceValue((int)WaterdeepLib.RESOURCE_TYPE.FIGHTER, 1);
					ReleaseCurrentWorker();
					m_CurrentResource.ActivateHighlight(bHighlight);
					DragObject drag_object = m_CurrentResource.GetComponent<DragObject>();
					if (drag_object != null) {
						drag_object.SetIsDraggable(true);
					}
				}
			}
			if (m_CurrentResource == null && GameOptions.IsSelectableHint((int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_ROGUE)) {
				m_CurrentResource = CreatePlaceResource(m_PrefabResourceRogue, (int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_ROGUE);
				if (m_CurrentResource != null) {
					m_CurrentResource.SetResourceValue((int)WaterdeepLib.RESOURCE_TYPE.ROGUE, 1);
					ReleaseCurrentWorker();
					m_CurrentResource.ActivateHighlight(bHighlight);
					DragObject drag_object = m_CurrentResource.GetComponent<DragObject>();
					if (drag_object != null) {
						drag_object.SetIsDraggable(true);
					}
				}
			}
			if (m_CurrentResource == null && GameOptions.IsSelectableHint((int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_WIZARD)) {
				m_CurrentResource = CreatePlaceResource(m_PrefabResourceWizard, (int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_WIZARD);
				if (m_CurrentResource != null) {
					m_CurrentResource.SetResourceValue((int)WaterdeepLib.RESOURCE_TYPE.WIZARD, 1);
					ReleaseCurrentWorker();
					m_CurrentResource.ActivateHighlight(bHighlight);
					DragObject drag_object = m_CurrentResource.GetComponent<DragObject>();
					if (drag_object != null) {
						drag_object.SetIsDraggable(true);
					}
				}
			}
			if (m_CurrentResource == null && GameOptions.IsSelectableHint((int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_SKULL)) {
				m_CurrentResource = CreatePlaceResource(m_PrefabResourceSkull, (int)WaterdeepLib.GAME_OPTION_ID.PLAY_RESOURCE_SKULL);
				if (m_CurrentResource != null) {
					m_CurrentResource.SetResourceValue((int)WaterdeepLib.RESOURCE_TYPE.SKULL, 1);
					ReleaseCurrentWorker();
					m_CurrentResource.ActivateHighlight(bHighlight);
					DragObject drag_object = m_CurrentResource.GetComponent<DragObject>();
					if (drag_object != null) {
						drag_object.SetIsDraggable(true);
					}
				}
			}
		}

		// With neither option applied, the tray falls back to an ordinary unassigned worker, as
		// Update does.
		if (m_CurrentWorker == null && m_CurrentResource == null) {
			FindNextAvailableWorker();
		}

		// Activating one's own agent makes whichever worker ended up current selectable and lights
		// the glow.
		if (m_CurrentWorker != null && GameOptions.IsSelectableHint((int)WaterdeepLib.GAME_OPTION_ID.ACTIVATE_SELF_AGENT) && m_CurrentWorker != null) {
			m_CurrentWorker.SetSelectable(true, new Color32(255,255,255,255));
			if (m_ActiveWorkerGlow != null) {
				m_ActiveWorkerGlow.SetActive(true);
			}
		}

	}

	/// <summary>
	/// Discards the tray's worker and token, then restores the worker from the agent ID held
	/// natively; an ID of zero means no agent is being assigned, and the slot stays empty until
	/// Update fills it.
	/// </summary>
	public void RebuildInterface() {
		ReleaseCurrentWorker();
		if (m_CurrentResource != null) {
			Destroy(m_CurrentResource.gameObject);
			m_CurrentResource = null;
		}

		int agent_instance_id = WaterdeepLib.GetAssignAgentInstanceID();
		if (agent_instance_id != 0) {
			GameObject new_worker = m_WorkerManager.GetWorkerFromInstanceID(agent_instance_id, true);
			if (new_worker != null) {
				m_CurrentWorker = new_worker.GetComponent<WaterdeepWorker>();
				if (m_CurrentWorker != null) {
					AnimateObject c_animate_object = m_CurrentWorker.GetComponent<AnimateObject>();
					if (c_animate_object != null) {
						m_ActiveWorkerLocator.PlaceAnimateObject(c_animate_object, true, true, true);
					}
					m_CurrentWorker.gameObject.SetActive(true);
				}
			}
		}

		// Don't animate the glow from our interface since it comes along with a change in animation, no point to glow very quickly on and off
		if (m_ActiveWorkerGlow != null) {
			m_ActiveWorkerGlow.SetActive(false);
		}
	}

	/// <summary>
	/// Returns a temporary worker to the manager when one is set; a real worker is not moved here,
	/// so callers that want it back in limbo move it there first.
	/// </summary>
	public void ReleaseCurrentWorker() {
		if (m_CurrentWorker != null && m_CurrentWorker.IsTemporaryWorker() && m_WorkerManager != null) {
			m_WorkerManager.ReturnTemporaryWorker(m_CurrentWorker);
		}
		m_CurrentWorker = null;
	}

	/// <summary>
	/// Reacts only to the end of a drag on this tray's own token. Example: a token dropped on a
	/// target becomes a pending animation, and one dropped elsewhere is destroyed; in both cases
	/// the slot is emptied and the options refresh may offer a fresh token or worker.
	/// </summary>
	void EndDragResourceCallback(DragObject dragObject, PointerEventData eventData) {
		if (dragObject != null && m_CurrentResource != null && dragObject.gameObject == m_CurrentResource.gameObject) {
			dragObject.ClearReturnToParent();

			if (m_CurrentResource.WasDragToTarget() && m_AnimationManager != null) {
				// Let the animation manager manage the resource
				m_AnimationManager.SetPendingResourceAnimation(m_CurrentResource);
			}
			else {
				// Destroy the resource
				Destroy(m_CurrentResource.gameObject);
			}

			// Cleared before the refresh so the resource check in UpdateGameOptionsSelectionState
			// sees an empty slot and can spawn again.
			m_CurrentResource = null;

			UpdateGameOptionsSelectionState(true);
		}
	}

}
