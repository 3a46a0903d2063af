/*
 * Drives one game card's on-screen look and input: it picks between full and half faces, turns the
 * card face down by rotating an internal node, and keeps glow, quest-bonus icon and dampen overlay
 * in step with the active face. SetCardType sets how size carries over between faces, the Merge
 * and Create methods add visual pieces, and SetupCallbacks hooks the animation and drag
 * components, so it must run before their events arrive. On each animation the destination locator
 * decides the face, size and drag rules. On each drag the game's selection hints drive action
 * banners and, on release, option selection. The display state, face-down flag and active front,
 * back and glow objects are shared by nearly every method.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;		//for List<>
using System.Linq;

/// <summary>
/// Pointer click toggles magnification; the down and up handlers take no action.
/// </summary>
public class WaterdeepCard : CardObject, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler {

	/// <summary>
	/// Codes taken by SetCardType. Any other value falls to the default branch, which leaves the
	/// size-match flags and the quest and intrigue types as they were.
	/// </summary>
	private const int CARD_TYPE_QUEST = 0;
	private const int CARD_TYPE_INTRIGUE = 1;
	private const int CARD_TYPE_BUILDING = 2;
	private const int CARD_TYPE_LOCATION = 3;

	/// <summary>
	/// Hint IDs checked against GameOptions hint lists at drag start and against the drag target's
	/// hint at drag end; they must equal the values GameOptions reports for the matching decisions.
	/// </summary>
	private const ushort SPLAYER_DECISION_ACQUIRE_QUEST_SELECTION_HINT = 40964;
	private const ushort SPLAYER_DECISION_COMPLETE_QUEST_SELECTION_HINT = 40965;
	private const ushort SPLAYER_DECISION_ACQUIRE_BUILDING_SELECTION_HINT = 40966;
	private const ushort SPLAYER_DECISION_SELECT_PLAY_INTRIGUE_SELECTION_HINT = 40968;
	private const ushort SPLAYER_DECISION_DISCARD_QUEST_SELECTION_HINT = 40973;
	private const ushort SPLAYER_DECISION_DISCARD_BUILDING_SELECTION_HINT = 40974;
	private const ushort SPLAYER_DECISION_SELECT_REVEALED_QUEST_SELECTION_HINT = 40977;
	private const ushort SPLAYER_DECISION_DISCARD_INTRIGUE_SELECTION_HINT = 40981;
	private const ushort SPLAYER_DECISION_GIVE_QUEST_SELECTION_HINT = 40993;
	private const ushort SPLAYER_DECISION_REVEAL_BUILDING_SELECTION_HINT = 40994;
	private const ushort SPLAYER_DECISION_OUT_OF_TURN_PLAY_INTRIGUE_SELECTION_HINT = 40995;

	/// <summary>
	/// Full and half, front and back faces that GetCardDisplay chooses among; the front faces and
	/// the half back can be replaced at runtime by the Merge methods.
	/// </summary>
	[SerializeField]
	private GameObject m_CardFrontFullCard;
	[SerializeField]
	private GameObject m_CardFrontHalfCard;
	[SerializeField]
	private GameObject m_CardBackFullCard;
	[SerializeField]
	private GameObject m_CardBackHalfCard;
	/// <summary>
	/// Glow shown around the full or half face; SetActiveDisplay makes one of these the active
	/// glow.
	/// </summary>
	[SerializeField]
	private GameObject m_CardGlowFull;
	[SerializeField]
	private GameObject m_CardGlowHalf;
	/// <summary>
	/// Handed to AnimateObject as its internal rotation node, so the face-down flip in
	/// DisplayCardBack turns only this node.
	/// </summary>
	[SerializeField]
	private GameObject m_CardBackRotation;
	/// <summary>
	/// Parent for merged faces and glows; when unset they attach to the card's own transform.
	/// </summary>
	[SerializeField]
	private GameObject m_CardFrontParent;
	/// <summary>
	/// Building parts are only exposed through the getters; this class does not read them itself.
	/// </summary>
	[SerializeField]
	private WaterdeepAnimationLocator m_BuildingWorkerLocator;
	[SerializeField]
	private GameObject m_BuildingWorkerSpaceGlow;
	[SerializeField]
	private GameObject m_BuildingOwnerFactionIcon;
	[SerializeField]
	private Image m_BuildingOwnerFactionImage;
	[SerializeField]
	private GameObject m_BuildingOwnerFactionGlow;
	[SerializeField]
	private GameObject m_BuildingPurchaseVP;
	[SerializeField]
	private GameObject m_BuildingAccumulateResourceNode;
	[SerializeField]
	private Text m_BuildingAccumulateResourceText;
	[SerializeField]
	private GameObject m_BuildingNodeResourceIcon;
	[SerializeField]
	private GameObject m_BuildingNodeResourceTray;

	/// <summary>
	/// Starts at the enum's default value; SetCardDisplayState changes faces only when the
	/// requested state differs from it.
	/// </summary>
	private EWaterdeepCardDisplayState m_ActiveDisplayState;
	/// <summary>
	/// Front and back objects are active together; this flag drives the rotation that decides which
	/// one faces the viewer, and it blocks dragging while true.
	/// </summary>
	private bool m_bShowingCardBack;
	/// <summary>
	/// Kept so that SetActiveDisplay can re-apply glow state and colour to a newly chosen glow
	/// object.
	/// </summary>
	private bool m_bGlowActive;
	/// <summary>
	/// Set through SetGlowOverride. While true, SetSelectable keeps the override colour and forces
	/// the glow on.
	/// </summary>
	private bool m_bOverrideGlowColor;
	private GameObject m_ActiveCardFront;
	private GameObject m_ActiveCardBack;
	private GameObject m_ActiveGlowDisplay;
	/// <summary>
	/// Chosen by SetCardType: they decide whether a face switch keeps on-screen width or height.
	/// With both false, no size correction is made.
	/// </summary>
	private bool m_bMatchWidthOnActiveDisplay;
	private bool m_bMatchHeightOnActiveDisplay;
	/// <summary>
	/// One icon and one overlay per front size, created on demand and parented under that front, so
	/// they show and hide with it.
	/// </summary>
	private GameObject m_IconQuestBonusIndicatorFull;
	private GameObject m_IconQuestBonusIndicatorHalf;
	private GameObject m_DampenOverlayFull;
	private GameObject m_DampenOverlayHalf;
	private bool m_bCurrentlyDragging;
	private string m_CardName;
	private int m_CardType;
	private short m_QuestType;
	private short m_IntrigueType;
	/// <summary>
	/// Internal rotation used while face down; mandatory quests use 90 degrees on z instead of 180.
	/// </summary>
	private Vector3 m_CardBackTargetRotation = new Vector3(0f, 180f, 180f);
	private Color m_GlowColor = Color.white;
	/// <summary>
	/// Default lets the card be dragged whenever it is face up.
	/// </summary>
	private ECardDragType m_DragType = ECardDragType.Always;

	public bool IsShowingCardBack() {
		return m_bShowingCardBack;
	}

	public string GetCardName() {
		return m_CardName;
	}

	public void SetCardName(string name) {
		m_CardName = name;
	}

	public int GetCardType() {
		return m_CardType;
	}

	public short GetQuestType() {
		return m_QuestType;
	}

	public short GetIntrigueType() {
		return m_IntrigueType;
	}

	/// <summary>
	/// Quests keep their on-screen height across face switches; intrigue, building and location
	/// cards keep their width. The quest and intrigue types are stored only for their own card
	/// type.
	/// </summary>
	public void SetCardType( int cardType,
							 short questType,
                             short intrigueType) {
		m_CardType = cardType;
		switch( m_CardType) {
		case (CARD_TYPE_QUEST) :
			m_QuestType = questType;
			m_bMatchWidthOnActiveDisplay = false;
			m_bMatchHeightOnActiveDisplay = true;
			// A mandatory quest lies turned a quarter turn when face down, so its back rotation
			// differs from the default.
			if (m_QuestType == (int)GameData.WaterdeepQuestType.QUEST_TYPE_MANDATORY) {
				m_CardBackTargetRotation = new Vector3(0f, 180f, 90f);
			}
			break;
		case (CARD_TYPE_INTRIGUE) :
			m_IntrigueType = intrigueType;
			m_bMatchWidthOnActiveDisplay = true;
			m_bMatchHeightOnActiveDisplay = false;
			break;
		case (CARD_TYPE_BUILDING) :
			m_bMatchWidthOnActiveDisplay = true;
			m_bMatchHeightOnActiveDisplay = false;
			break;
		case (CARD_TYPE_LOCATION) :
			m_bMatchWidthOnActiveDisplay = true;
			m_bMatchHeightOnActiveDisplay = false;
			break;
		default :
			break;
		}
	}
	
	public WaterdeepAnimationLocator GetBuildingWorkerLocator() {
		return m_BuildingWorkerLocator;
	}
	
	public GameObject GetBuildingWorkerSpaceGlow() {
		return m_BuildingWorkerSpaceGlow;
	}
	
	public GameObject GetBuildingOwnerFactionIcon() {
		return m_BuildingOwnerFactionIcon;
	}
	
	public Image GetBuildingOwnerFactionImage() {
		return m_BuildingOwnerFactionImage;
	}
	
	public GameObject GetBuildingOwnerFactionGlow() {
		return m_BuildingOwnerFactionGlow;
	}
	
	public GameObject GetPurchaseVP() {
		return m_BuildingPurchaseVP;
	}

	public GameObject GetBuildingAccumulateResourceNode() {
		return m_BuildingAccumulateResourceNode;
	}

	public Text GetBuildingAccumulateResourceText() {
		return m_BuildingAccumulateResourceText;
	}

	public GameObject GetBuildingNodeResourceIcon() {
		return m_BuildingNodeResourceIcon;
	}

	public GameObject GetBuildingNodeResourceTray() {
		return m_BuildingNodeResourceTray;
	}

	/// <summary>
	/// Returns the new object even when it has no WaterdeepCard component. Returns null when no
	/// prefab is given.
	/// </summary>
	public static GameObject CreateFromPrefab(GameObject cardPrefab) {
        if (cardPrefab == null) {
            return null;
        }
		GameObject newCard = Instantiate(cardPrefab);
		if (newCard == null) {
			return null;
		}
		WaterdeepCard newWaterdeepCard = newCard.GetComponent<WaterdeepCard>();
		if (newWaterdeepCard != null) {
			// The full back is hidden before any display state is set, so a new card does not show
			// it at once.
			if (newWaterdeepCard.m_CardBackFullCard != null) {
				newWaterdeepCard.m_CardBackFullCard.SetActive(false);
			}
		}
		return newCard;
	}

	/// <summary>
	/// Adds the full front from a prefab, hidden until SetActiveDisplay turns it on. A null prefab
	/// leaves the current front in place.
	/// </summary>
	public void MergeCardFrontFullFromPrefab(GameObject cardFrontFullPrefab) {
		if (cardFrontFullPrefab == null) {
			return;
		}
		GameObject cardFrontFull = Instantiate(cardFrontFullPrefab);
		if (cardFrontFull != null) {
			if (m_CardFrontParent != null) {
				// SetParent keeps world scale by default, so localScale is reset afterwards to
				// undo the parent's scaling.
				cardFrontFull.transform.SetParent( m_CardFrontParent.transform);
			} else {
				cardFrontFull.transform.SetParent( transform);
			}
			// In UI layout, earlier siblings draw underneath later ones, so the front sits behind
			// the card's other children.
			cardFrontFull.transform.SetAsFirstSibling(); 
			cardFrontFull.transform.localScale = Vector3.one;
			cardFrontFull.SetActive( false);
			m_CardFrontFullCard = cardFrontFull;
		}
	}

	/// <summary>
	/// Same steps as the full front, for the half-size front.
	/// </summary>
	public void MergeCardFrontHalfFromPrefab(GameObject cardFrontHalfPrefab) {
		if (cardFrontHalfPrefab == null) {
			return;
		}
		GameObject cardFrontHalf = Instantiate(cardFrontHalfPrefab);
		if (cardFrontHalf != null) {
			if (m_CardFrontParent != null) {
				cardFrontHalf.transform.SetParent( m_CardFrontParent.transform);
			} else {
				cardFrontHalf.transform.SetParent( transform);
			}
			cardFrontHalf.transform.SetAsFirstSibling(); 
			cardFrontHalf.transform.localScale = Vector3.one;
			cardFrontHalf.SetActive( false);
			m_CardFrontHalfCard = cardFrontHalf;
		}
	}

	/// <summary>
	/// The half back goes last among siblings so it draws over the fronts sharing its parent.
	/// </summary>
	public void MergeCardBackHalfFromPrefab(GameObject cardBackHalfPrefab) {
		if (cardBackHalfPrefab == null) {
			return;
		}
		GameObject cardBackHalf = Instantiate(cardBackHalfPrefab);
		if (cardBackHalf != null) {
			if (m_CardFrontParent != null) {
				cardBackHalf.transform.SetParent( m_CardFrontParent.transform);
			} else {
				cardBackHalf.transform.SetParent( transform);
			}
			cardBackHalf.transform.SetAsLastSibling(); 
			cardBackHalf.transform.localScale = Vector3.one;
			cardBackHalf.SetActive( false);
			m_CardBackHalfCard = cardBackHalf;
		}
	}

	/// <summary>
	/// Replaces the full glow. The old one is destroyed at once so that no two full glows exist
	/// under the parent.
	/// </summary>
	public void MergeCardGlowFullFromPrefab(GameObject glowPrefab) {
		if (glowPrefab == null) {
			return;
		}
		if (m_CardGlowFull != null) {
			DestroyImmediate( m_CardGlowFull);
		}
		GameObject cardGlowFull = Instantiate(glowPrefab);
		if (m_CardFrontParent != null) {
			cardGlowFull.transform.SetParent( m_CardFrontParent.transform);
		} else {
			cardGlowFull.transform.SetParent( transform);
		}
		cardGlowFull.transform.SetAsFirstSibling();
		cardGlowFull.transform.localScale = Vector3.one;
		cardGlowFull.SetActive( false);
		m_CardGlowFull = cardGlowFull;
	}

	/// <summary>
	/// Same replacement for the half glow.
	/// </summary>
	public void MergeCardGlowHalfFromPrefab(GameObject glowPrefab) {
		if (glowPrefab == null) {
			return;
		}
		if (m_CardGlowHalf != null) {
			DestroyImmediate( m_CardGlowHalf);
		}
		GameObject cardGlowHalf = Instantiate(glowPrefab);
		if (m_CardFrontParent != null) {
			cardGlowHalf.transform.SetParent( m_CardFrontParent.transform);
		} else {
			cardGlowHalf.transform.SetParent( transform);
		}
		cardGlowHalf.transform.SetAsFirstSibling();
		cardGlowHalf.transform.localScale = Vector3.one;
		cardGlowHalf.SetActive( false);
		m_CardGlowHalf = cardGlowHalf;
	}

	/// <summary>
	/// Needs the fronts to exist first; a missing front gets no icon. Calling again replaces any
	/// earlier icons.
	/// </summary>
	public void CreateIconQuestBonusIndicator(GameObject iconPrefab) {
		if (iconPrefab == null) {
			return;
		}

		if (m_CardFrontFullCard != null) {
			if (m_IconQuestBonusIndicatorFull != null) {
				DestroyImmediate(m_IconQuestBonusIndicatorFull);
			}
			GameObject indicator = Instantiate(iconPrefab);
			// Passing false keeps the prefab's local position and scale relative to the front.
			indicator.transform.SetParent(m_CardFrontFullCard.transform, false);
			indicator.SetActive( false);
			m_IconQuestBonusIndicatorFull = indicator;
		}

		if (m_CardFrontHalfCard != null) {
			if (m_IconQuestBonusIndicatorHalf != null) {
				DestroyImmediate(m_IconQuestBonusIndicatorHalf);
			}
			GameObject indicator = Instantiate(iconPrefab);
			indicator.transform.SetParent(m_CardFrontHalfCard.transform, false);
			indicator.SetActive( false);
			m_IconQuestBonusIndicatorHalf = indicator;
		}
	}

	/// <summary>
	/// Sets both icons to the same visibility; missing ones are skipped.
	/// </summary>
	public void ShowIconQuestBonusIndicator( bool bShowIcon) {
		if (m_IconQuestBonusIndicatorFull != null) {
			m_IconQuestBonusIndicatorFull.SetActive(bShowIcon);
		}
		if (m_IconQuestBonusIndicatorHalf != null) {
			m_IconQuestBonusIndicatorHalf.SetActive(bShowIcon);
		}
	}

	/// <summary>
	/// Takes its prefab from the card manager; if the manager is not a WaterdeepCardManager or has
	/// no prefab, nothing is created. Earlier overlays are replaced.
	/// </summary>
	public void CreateDampenOverlay() {
		WaterdeepCardManager waterdeepCardManager = m_CardManager as WaterdeepCardManager;
		if (waterdeepCardManager == null) {
			return;
		}

		GameObject dampenOverlayPrefab = waterdeepCardManager.GetDampenOverlayPrefab();
		if (dampenOverlayPrefab == null) {
			return;
		}

		if (m_CardFrontFullCard != null) {
			if (m_DampenOverlayFull != null) {
				DestroyImmediate(m_DampenOverlayFull);
			}
			GameObject indicator = Instantiate(dampenOverlayPrefab);
			indicator.transform.SetParent(m_CardFrontFullCard.transform, false);
			indicator.SetActive( false);
			m_DampenOverlayFull = indicator;
		}

		if (m_CardFrontHalfCard != null) {
			if (m_DampenOverlayHalf != null) {
				DestroyImmediate(m_DampenOverlayHalf);
			}
			GameObject indicator = Instantiate(dampenOverlayPrefab);
			indicator.transform.SetParent(m_CardFrontHalfCard.transform, false);
			indicator.SetActive( false);
			m_DampenOverlayHalf = indicator;
		}
	}

	/// <summary>
	/// Overlays are made on first show. If both fronts are missing, creation yields nothing and is
	/// tried again on each later show.
	/// </summary>
	public void ShowDampenOverlay( bool bShowOverlay) {
		if (bShowOverlay && m_DampenOverlayFull == null && m_DampenOverlayHalf == null) {
			CreateDampenOverlay();
		}

		if (m_DampenOverlayFull != null) {
			m_DampenOverlayFull.SetActive(bShowOverlay);
		}
		if (m_DampenOverlayHalf != null) {
			m_DampenOverlayHalf.SetActive(bShowOverlay);
		}
	}

	/// <summary>
	/// Registers animation and drag callbacks on the card's own components; a component that is
	/// absent simply gets no callbacks.
	/// </summary>
	public override void SetupCallbacks(CardManager card_manager) {
		base.SetupCallbacks(card_manager);
		AnimateObject animateObject = this.GetComponent<AnimateObject>();
		if (animateObject != null) {
			animateObject.AddOnBeginAnimationCallback( BeginAnimationCallback);
			animateObject.AddOnEndAnimationCallback( EndAnimationCallback);
			if (m_CardBackRotation != null) {
				animateObject.SetInternalRotationNode( m_CardBackRotation);
			}
		}
		DragObject dragObject = this.GetComponent<DragObject>();
		if (dragObject != null) {
			dragObject.AddOnBeginDragCallback(BeginDragCallback);
			dragObject.AddOnEndDragCallback(EndDragCallback);
			dragObject.AddOnDragHintCallback( DragHintCallback);
		}
	}

	/// <summary>
	/// Colour is pushed only while the glow is on, so a hidden glow keeps its previous colour until
	/// it is turned on again.
	/// </summary>
	private void SetActiveGlow() {
		if (m_ActiveGlowDisplay != null) {
			if (m_bGlowActive) {
				GlowColorAdjust glowColorAdjust = m_ActiveGlowDisplay.GetComponent<GlowColorAdjust>();
				if (glowColorAdjust != null) {
					glowColorAdjust.SetColor( m_GlowColor);
				}
			}
			m_ActiveGlowDisplay.SetActive( m_bGlowActive);
		}
	}

	/// <summary>
	/// Sets glow state directly. Passing bOverrideColor true pins this colour against later
	/// SetSelectable calls.
	/// </summary>
	public void SetGlowOverride(bool bActive, Color glowColor, bool bOverrideColor = false) {
		m_bGlowActive = bActive;
		m_GlowColor = glowColor;
		m_bOverrideGlowColor = bOverrideColor;
		SetActiveGlow();
	}

	/// <summary>
	/// Selectability sets the glow unless an override colour is pinned; then the glow stays on even
	/// when not selectable. Drag permission follows selectability only for face-up cards of the
	/// Selectable drag type.
	/// </summary>
	public override void SetSelectable(bool bSelectable, Color highlightColor) {
		base.SetSelectable(bSelectable, highlightColor);
        m_bGlowActive = bSelectable;
        if (!m_bOverrideGlowColor) {
            m_GlowColor = highlightColor;
        }
        else {
            m_bGlowActive = true;
        }
		SetActiveGlow();
        DragObject dragObject = GetComponent<DragObject>();
		if (dragObject != null) {
            if (!m_bShowingCardBack && m_DragType == ECardDragType.Selectable) {
                dragObject.SetIsDraggable(IsSelectable());
            }
			if (bSelectable) {
				// During a drag, the drag manager refreshes its target zones for this card's
				// selection ID, so newly selectable targets take effect at once.
				if (m_bCurrentlyDragging) {
					DragManager dragManager = dragObject.GetDragManager();
					if (dragManager != null) {
						dragManager.SetDragTargetZones( dragObject.GetDragSelectionID());
					}
				}
			}
		}
	}

	/// <summary>
	/// At animation start, picks the face and size for the destination. For a Waterdeep destination
	/// with a display state it sets face-down status, switches face and sets the target scale, then
	/// returns. Otherwise it uses the source's hidden status and hides the icon and overlay.
	/// </summary>
	private void BeginAnimationCallback(AnimateObject animateObject, AnimationLocator sourceLocator, AnimationLocator destinationLocator) {
		ELocatorHiddenStatus sourceHiddenStatus = ELocatorHiddenStatus.VISIBLE;
		ELocatorHiddenStatus destinationHiddenStatus = ELocatorHiddenStatus.VISIBLE;

		WaterdeepAnimationLocator source = sourceLocator as WaterdeepAnimationLocator;
		if (source != null) {
			sourceHiddenStatus = source.HiddenToLocalPlayer();
		}

		WaterdeepAnimationLocator destination = destinationLocator as WaterdeepAnimationLocator;
		if (destination != null) {
			destinationHiddenStatus = destination.HiddenToLocalPlayer();
			if (destination.GetCardDisplayState() != EWaterdeepCardDisplayState.DISPLAY_NONE) {
				// Set hidden status
				bool bCardBackEnabled = false;
				switch (destinationHiddenStatus) {
				case ELocatorHiddenStatus.VISIBLE :
					bCardBackEnabled = false;
					break;
				case ELocatorHiddenStatus.HIDDEN :
					bCardBackEnabled = true;
					break;
				case ELocatorHiddenStatus.CUSTOM :
					bCardBackEnabled = destination.IsHidden( this);
					break;
				// Undefined destinations fall back to the source. A null source leaves
				// sourceHiddenStatus at VISIBLE, so source.IsHidden is never reached.
				case ELocatorHiddenStatus.UNDEFINED :
					bCardBackEnabled = (sourceHiddenStatus == ELocatorHiddenStatus.HIDDEN) ||
									   ((sourceHiddenStatus == ELocatorHiddenStatus.CUSTOM) && source.IsHidden( this));
					break;
				}
				// Runs before the size match so that GetCardDisplay below measures the back face
				// when the card is now face down.
				DisplayCardBack( bCardBackEnabled);

				EWaterdeepCardDisplayState newState = destination.GetCardDisplayState();
				float newScale = destination.GetCardDisplayScale();
				// A full card keeps its full face during flight and is scaled to match the
				// destination's face. Example: full width 200, destination half width 120 at scale
				// 1.5 gives 180/200, so scale 0.9.
				if (m_ActiveDisplayState == EWaterdeepCardDisplayState.DISPLAY_FULL &&
					m_ActiveCardFront != null) {
					RectTransform fromRect = m_ActiveCardFront.GetComponent<RectTransform>();
					if (fromRect != null) {
						if (m_bMatchWidthOnActiveDisplay) {
							float fromWidth = fromRect.rect.width;
							// If the destination face is missing, GetCardDisplay returns null and
							// the destination's own state and scale are used unchanged.
							GameObject toCard = GetCardDisplay( newState, m_bShowingCardBack);
							if (toCard != null) {
								RectTransform toRect = toCard.GetComponent<RectTransform>();
								if (toRect != null) {
									float toWidth = toRect.rect.width * newScale;
									float widthFactor = toWidth / fromWidth;
									newState = EWaterdeepCardDisplayState.DISPLAY_FULL;
									newScale = widthFactor;
								}
							}
						} else if (m_bMatchHeightOnActiveDisplay) {
							float fromHeight = fromRect.rect.height;
							GameObject toCard = GetCardDisplay( newState, m_bShowingCardBack);
							if (toCard != null) {
								RectTransform toRect = toCard.GetComponent<RectTransform>();
								if (toRect != null) {
									float toHeight = toRect.rect.height * newScale;
									float heightFactor = toHeight / fromHeight;
									newState = EWaterdeepCardDisplayState.DISPLAY_FULL;
									newScale = heightFactor;
								}
							}
						}
					}
				}
				SetCardDisplayState( newState);
				// Corrects for different canvas scales. Example: destination lossy x 0.5 and
				// current parent 1.0 halve the target scale. A scale of zero or less leaves the
				// target scale untouched.
				if (newScale > 0f) {
					if (transform.parent != null) {
						float destinationCanvasScale = destinationLocator.transform.lossyScale.x;
						float sourceCanvasScale = transform.parent.lossyScale.x;
						SetTargetScale( newScale * (destinationCanvasScale / sourceCanvasScale));
					} else {
						SetTargetScale( newScale);
					}
				}
				return;
			}
		}

		// Reached for non-Waterdeep destinations or those with DISPLAY_NONE.
		DisplayCardBack( sourceHiddenStatus == ELocatorHiddenStatus.HIDDEN);
		ShowIconQuestBonusIndicator(false);
		ShowDampenOverlay(false);
	}

	/// <summary>
	/// At animation end, finishes any magnify, snaps the face to the destination's hidden status,
	/// applies its drag rules, display state and scale, then refreshes the quest bonus icon and the
	/// selection state of the card and a parent building.
	/// </summary>
	private void EndAnimationCallback(AnimateObject animateObject, AnimationLocator sourceLocator, AnimationLocator destinationLocator) {
		if (IsMagnifying()) {
			FinishMagnify();
		}
		WaterdeepQuestBonusIndicator indicator = null;
		WaterdeepAnimationLocator destination = destinationLocator as WaterdeepAnimationLocator;
		if (destination != null) {
			indicator = destination.GetComponent<WaterdeepQuestBonusIndicator>();
			// UNDEFINED has no case, so the current face stays as it is.
			switch( destination.HiddenToLocalPlayer()) {
			case ELocatorHiddenStatus.VISIBLE :
				DisplayCardBack( false, true);
				break;
			case ELocatorHiddenStatus.HIDDEN :
				DisplayCardBack( true, true);
				break;
			case ELocatorHiddenStatus.CUSTOM :
				bool bCardBackEnabled = destination.IsHidden( this);
				DisplayCardBack( bCardBackEnabled, true);
				break;
			}
			// Must follow DisplayCardBack, because draggability depends on the face-down flag set
			// there.
			SetDragType( destination.GetCardDragType());
			if (destination.GetCardDisplayState() != EWaterdeepCardDisplayState.DISPLAY_NONE) {
				// An explicit scale makes current and target equal, so the card snaps to size
				// instead of animating.
				SetCardDisplayState( destination.GetCardDisplayState(),
									 destination.GetCardDisplayScale());
			}

            DragObject dragObject = GetComponent<DragObject>();
            if (dragObject != null)
            {
                // Passes horizontal and vertical drags on to a parent scroll rect as the
                // destination directs.
                dragObject.SetSendHorizontalDragToParentScrollRect( destination.InterceptHorizontalCardDrag());
                dragObject.SetSendVerticalDragToParentScrollRect( destination.InterceptVerticalCardDrag());
            }
        }
		// Only destinations that carry a bonus indicator show the icon; all others hide it.
		if (indicator != null) {
			indicator.ShowQuestBonusOnCard( this);
		} else {
			ShowIconQuestBonusIndicator(false);
		}

		// An active-quests locator recalculates its mandatory quest after each arrival.
		WaterdeepAnimationLocatorActiveQuests activeQuests = destinationLocator as WaterdeepAnimationLocatorActiveQuests;
		if (activeQuests != null) {
			activeQuests.UpdateMandatoryQuest();
		}
		
		UpdateSelectionState(true);
		Transform cardParent = transform.parent;
		if (cardParent != null) {
			GameObject cardParentObject = cardParent.gameObject;
			if (cardParentObject != null) {
				WaterdeepBuilding cardParentBuilding = cardParentObject.GetComponent<WaterdeepBuilding>();
				if (cardParentBuilding != null) {
					cardParentBuilding.UpdateSelectionState( true);
				}
			}
		}
	}

	public bool IsCurrentlyDragging() {
		return m_bCurrentlyDragging;
	}

    /// <summary>
    /// Face-down cards are never draggable, whatever their drag type. Selectable cards follow
    /// IsSelectable at the time of the call.
    /// </summary>
    public void SetDragType( ECardDragType dragType) {
        // Draggability is re-evaluated even for the same type, since a flip face-up leaves it off.
        m_DragType = dragType;

        DragObject dragObject = this.GetComponent<DragObject>();
        if (dragObject != null) {
            if (m_bShowingCardBack) {
                dragObject.SetIsDraggable( false);
            } else {
                switch (m_DragType) {
                case ECardDragType.Never:
                    dragObject.SetIsDraggable( false);
                    break;
                case ECardDragType.Always:
                    dragObject.SetIsDraggable( true);
                    break;
                case ECardDragType.Selectable:
                    dragObject.SetIsDraggable( IsSelectable());
                    break;
                }
            }
        }
    }

	/// <summary>
	/// Starts a drag: hides icon and overlay, switches to the full face at drag scale and shows
	/// action banners for each hint the game lists for this card. Game-option selection is turned
	/// off until EndDragCallback turns it back on.
	/// </summary>
	private void BeginDragCallback(DragObject dragObject, PointerEventData eventData) {
		m_bCurrentlyDragging = true;
		ShowIconQuestBonusIndicator(false);
		ShowDampenOverlay(false);

		ShowFullCard();

		WaterdeepCardManager waterdeepCardManager = m_CardManager as WaterdeepCardManager;
		SetTargetScale( (waterdeepCardManager != null) ? waterdeepCardManager.GetDragCardScale() : 1f);

		// Finds the game object by its root path each time.
		WaterdeepGame waterdeepGame = GameObject.Find( "/WaterdeepGame").GetComponent<WaterdeepGame>();
		ActionBannerManager actionBannerManager = (waterdeepGame != null) ? waterdeepGame.m_ActionBannerManager : null;

		ushort instanceID = dragObject.GetDragSelectionID();
		List<ushort> validHints = GameOptions.GetSelectionHints( instanceID);
		// Each listed hint adds its banner, so several banners can show at once.
		if (validHints.Count > 0) {
			if (validHints.Contains( SPLAYER_DECISION_SELECT_PLAY_INTRIGUE_SELECTION_HINT)) {
				if (actionBannerManager != null) {
					actionBannerManager.DisplayActionBannerPlayIntrigue();
				}
			}
			if (validHints.Contains( SPLAYER_DECISION_DISCARD_INTRIGUE_SELECTION_HINT)) {
				if (actionBannerManager != null) {
					actionBannerManager.DisplayActionBannerDiscardIntrigue();
				}
			}
			if (validHints.Contains( SPLAYER_DECISION_ACQUIRE_QUEST_SELECTION_HINT)) {
				if (actionBannerManager != null) {
					actionBannerManager.DisplayActionBannerAcquireQuest();
				}
			}
			if (validHints.Contains( SPLAYER_DECISION_COMPLETE_QUEST_SELECTION_HINT)) {
				if (actionBannerManager != null) {
					actionBannerManager.DisplayActionBannerCompleteQuest();
				}
			}
			if (validHints.Contains( SPLAYER_DECISION_SELECT_REVEALED_QUEST_SELECTION_HINT)) {
				if (actionBannerManager != null) {
					actionBannerManager.DisplayActionBannerSelectRevealedQuest();
				}
			}
            if (validHints.Contains(SPLAYER_DECISION_REVEAL_BUILDING_SELECTION_HINT)) {
                if (actionBannerManager != null) {
                    actionBannerManager.DisplayActionBannerSelectRevealedBuilding();
                }
            }
            if (validHints.Contains( SPLAYER_DECISION_DISCARD_QUEST_SELECTION_HINT)) {
				if (actionBannerManager != null) {
					actionBannerManager.DisplayActionBannerDiscardQuest();
				}
			}
			if (validHints.Contains( SPLAYER_DECISION_GIVE_QUEST_SELECTION_HINT)) {
				if (actionBannerManager != null) {
					actionBannerManager.DisplayActionBannerGiveQuest();
				}
			}
			if (validHints.Contains( SPLAYER_DECISION_ACQUIRE_BUILDING_SELECTION_HINT)) {
				if (actionBannerManager != null) {
					actionBannerManager.DisplayActionBannerSelectBuilding();
				}
			}
			if (validHints.Contains( SPLAYER_DECISION_DISCARD_BUILDING_SELECTION_HINT)) {
				if (actionBannerManager != null) {
					actionBannerManager.DisplayActionBannerDiscardBuilding();
				}
			}
			if (validHints.Contains( SPLAYER_DECISION_OUT_OF_TURN_PLAY_INTRIGUE_SELECTION_HINT)) {
				if (actionBannerManager != null) {
					actionBannerManager.DisplayActionBannerSelectBuilding();
				}
			}
		}
		waterdeepGame.UpdateGameOptionsSelectionState( false);
	}

	/// <summary>
	/// Ends a drag: clears banners and, if released over a UI object with a valid target, selects
	/// the matching game option. Selection state is turned back on whether or not an option was
	/// chosen.
	/// </summary>
	private void EndDragCallback(DragObject dragObject, PointerEventData eventData) {
		m_bCurrentlyDragging = false;
		WaterdeepGame waterdeepGame = GameObject.Find( "/WaterdeepGame").GetComponent<WaterdeepGame>();
		ActionBannerManager actionBannerManager = waterdeepGame.m_ActionBannerManager;
		if (actionBannerManager != null) {
			actionBannerManager.HideAllActionBanners();
		}

		if (eventData != null && eventData.pointerEnter != null) {
			ushort instanceID = dragObject.GetDragSelectionID();
			ushort selectionHint = dragObject.GetDragSelectionHint();
			// Zero in either value means no drop target was hinted, so no option is tried.
			if ((instanceID != 0) && (selectionHint != 0)) {
				if (GameOptions.SelectOptionByInstanceIDAndHint( instanceID,
																 selectionHint)) {
					// Selecting a revealed quest also commits the temporary move buffer.
					if (selectionHint == SPLAYER_DECISION_SELECT_REVEALED_QUEST_SELECTION_HINT) {
						WaterdeepLib.CommitTemporaryMoveBuffer();
					}
					// A successful selection keeps the card from returning to its former parent.
					dragObject.ClearReturnToParent();
				}
			}
		}
		waterdeepGame.UpdateGameOptionsSelectionState( true);
	}

	/// <summary>
	/// While dragging, looks up the current target's hint in the mapping table. A match glows the
	/// card in that hint's colour at the target scale; no match or hint 0 clears selection and
	/// restores the plain drag scale.
	/// </summary>
	private void DragHintCallback(DragObject dragObject, PointerEventData eventData) {
		if (m_bCurrentlyDragging && (dragObject != null)) {
			WaterdeepCardManager waterdeepCardManager = m_CardManager as WaterdeepCardManager;

			int selectionHint = dragObject.GetDragSelectionHint();
			if (selectionHint != 0) {
				for (int i = 0; i < InterfaceSelectionHints.m_DragSelectionHintMapping.Length; i++) {
					if (InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_SelectionHint == selectionHint) {
						SetSelectable( true, InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_HighlightColor);
						SetTargetScale( (waterdeepCardManager != null) ? waterdeepCardManager.GetDragCardTargetScale() : 1f);
						return;
					}
				}
			}
			SetSelectable( false, Color.white);
			SetTargetScale( (waterdeepCardManager != null) ? waterdeepCardManager.GetDragCardScale() : 1f);
		}
	}

	/// <summary>
	/// Clicks during a magnify animation are ignored; otherwise each click toggles between
	/// magnified and normal.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData) {
		if (!IsMagnifying()) {
			if (IsMagnified()) {
                Unmagnify( false, true);
			} else {
				Magnify( false, false);
			}
		}
	}

	public void OnPointerDown (PointerEventData eventData) {
	}

	public void OnPointerUp (PointerEventData eventData) {
	}

	/// <summary>
	/// Without an AnimateObject the call has no effect.
	/// </summary>
	public void SetTargetScale(float target_scale) {
		AnimateObject animateObject = GetComponent<AnimateObject>();
		if (animateObject != null) {
			animateObject.SetTargetScale( target_scale);
		}
	}

	public GameObject GetFullCardFront() {
		return m_CardFrontFullCard;
	}

	public GameObject GetHalfCardFront() {
		return m_CardFrontHalfCard;
	}

	/// <summary>
	/// Returns the face object for a state and side. DISPLAY_NONE or other states give null.
	/// </summary>
	private GameObject GetCardDisplay( EWaterdeepCardDisplayState displayState,
									   bool bCardBackEnabled) {
		switch( displayState) {
		case EWaterdeepCardDisplayState.DISPLAY_FULL :
			return (bCardBackEnabled ? m_CardBackFullCard : m_CardFrontFullCard);
		case EWaterdeepCardDisplayState.DISPLAY_HALF :
			return (bCardBackEnabled ? m_CardBackHalfCard : m_CardFrontHalfCard);
		}
		return null;
	}

	/// <summary>
	/// Swaps in the given face, back and glow. A scale of zero or more is applied outright.
	/// Otherwise, on a front change, the scale is set so on-screen width or height stays the same.
	/// Example: a 300-wide front at scale 1 switching to a 150-wide front gets scale 2.
	/// </summary>
	private void SetActiveDisplay( GameObject cardFront,
								   GameObject cardBack,
								   GameObject cardGlow,
								   float setCurrentScale = -1f) {
		AnimateObject animateObject = GetComponent<AnimateObject>();
		if (animateObject != null) {
			if (setCurrentScale >= 0f) {
				animateObject.SetCurrentScale( setCurrentScale);
				animateObject.SetTargetScale( setCurrentScale);
			} else if ((m_ActiveCardFront != null) && (m_ActiveCardFront != cardFront)) {
				RectTransform fromRect = m_ActiveCardFront.GetComponent<RectTransform>();
				if (fromRect != null) {
					if (m_bMatchWidthOnActiveDisplay) {
						// The width is measured with the current scale, so the size the viewer
						// sees is kept, not the raw rect size.
						float desiredWidth = fromRect.rect.width * animateObject.GetCurrentScale();
						if (cardFront != null) {
							RectTransform cardFrontRect = cardFront.GetComponent<RectTransform>();
							if (cardFrontRect != null) {
								float scaledCardWidth = cardFrontRect.rect.width;
								float scale = desiredWidth / scaledCardWidth;
								animateObject.SetCurrentScale( scale);
								animateObject.SetTargetScale( scale);
							}
						}
					} else if (m_bMatchHeightOnActiveDisplay) {
						float desiredHeight = fromRect.rect.height * animateObject.GetCurrentScale();
						if (cardFront != null) {
							RectTransform cardFrontRect = cardFront.GetComponent<RectTransform>();
							if (cardFrontRect != null) {
								float scaledCardHeight = cardFrontRect.rect.height;
								float scale = desiredHeight / scaledCardHeight;
								animateObject.SetCurrentScale( scale);
								animateObject.SetTargetScale( scale);
							}
						}
					}
				}
			}
		}

		// Deactivate Displays
		if ((m_ActiveGlowDisplay != null) && (m_ActiveGlowDisplay != cardGlow)) {
			// Objects reused by the new display are left active to avoid flicker.
			m_ActiveGlowDisplay.SetActive( false);
		}
		if ((m_ActiveCardFront != null) && (m_ActiveCardFront != cardFront)) {
			m_ActiveCardFront.SetActive( false);
		}		
		if ((m_ActiveCardBack != null) && (m_ActiveCardBack != cardBack)) {
			m_ActiveCardBack.SetActive( false);
		}		

		// Activate selected display
		m_ActiveGlowDisplay = cardGlow;
		// Re-applies glow state and colour to the new glow object.
		SetActiveGlow();

		m_ActiveCardFront = cardFront;
		if (m_ActiveCardFront != null) {
			// The layout element gets the front's unscaled rect size, so layout groups reserve
			// that space.
			LayoutElement layoutElement = GetComponent<LayoutElement>();
			if (layoutElement != null) {
				RectTransform cardFrontRect = m_ActiveCardFront.GetComponent<RectTransform>();
				if (cardFrontRect != null) {
					float width = cardFrontRect.rect.width;
					float height = cardFrontRect.rect.height;
					layoutElement.minWidth = width;
					layoutElement.minHeight = height;
					layoutElement.preferredWidth = width;
					layoutElement.preferredHeight = height;
				}
			}
			m_ActiveCardFront.SetActive( true);
		}

		m_ActiveCardBack = cardBack;
		// The back is turned on alongside the front; the internal rotation decides which one faces
		// the viewer.
		if (m_ActiveCardBack != null) {
			m_ActiveCardBack.SetActive( true);
		}
	}

	/// <summary>
	/// Sets the state after SetActiveDisplay, so inside it the previous state still holds.
	/// </summary>
	public void ShowFullCard( float setCurrentScale = -1f) {
		GameObject cardFront = m_CardFrontFullCard;
		GameObject cardBack = m_CardBackFullCard;
		GameObject cardGlow = m_CardGlowFull;
		SetActiveDisplay( cardFront, cardBack, cardGlow, setCurrentScale);
		m_ActiveDisplayState = EWaterdeepCardDisplayState.DISPLAY_FULL;
	}

	/// <summary>
	/// Without a half front, the full face is shown at 0.6 of the given scale. Example: 1.0 becomes
	/// 0.6, while the default -1 becomes -0.6, which still means no explicit scale. The state then
	/// ends as DISPLAY_FULL.
	/// </summary>
	public void ShowHalfCard( float setCurrentScale = -1f) {
		if (m_CardFrontHalfCard == null) {
			ShowFullCard( 0.6f*setCurrentScale);
			return;
		}
		GameObject cardFront = m_CardFrontHalfCard;
		GameObject cardBack = m_CardBackHalfCard;
		GameObject cardGlow = m_CardGlowHalf;
		SetActiveDisplay( cardFront, cardBack, cardGlow, setCurrentScale);
		m_ActiveDisplayState = EWaterdeepCardDisplayState.DISPLAY_HALF;
	}

	/// <summary>
	/// When the state is unchanged, only an explicit scale is applied; otherwise the matching Show
	/// method switches faces.
	/// </summary>
	private void SetCardDisplayState( EWaterdeepCardDisplayState displayState,
									  float setCurrentScale = -1f) {
		if (m_ActiveDisplayState != displayState) {
			switch( displayState) {
			case EWaterdeepCardDisplayState.DISPLAY_FULL :
				ShowFullCard( setCurrentScale);
				break;
			case EWaterdeepCardDisplayState.DISPLAY_HALF :
				ShowHalfCard( setCurrentScale);
				break;
			}
		} else {
			if (setCurrentScale >= 0f) {
				AnimateObject animateObject = GetComponent<AnimateObject>();
				if (animateObject != null) {
					animateObject.SetCurrentScale( setCurrentScale);
					animateObject.SetTargetScale( setCurrentScale);
				}
			}
		}
	}

	/// <summary>
	/// Does nothing if the side is unchanged. It re-runs the active Show method, then rotates the
	/// internal node to the back rotation or to zero; bImmediate skips the animation. Turning face
	/// up does not restore draggability, so SetDragType must be called afterwards.
	/// </summary>
	public void DisplayCardBack(bool bCardBackEnabled, bool bImmediate = false) {
		if (m_bShowingCardBack != bCardBackEnabled) {
            m_bShowingCardBack = bCardBackEnabled;
            switch (m_ActiveDisplayState) {
            case EWaterdeepCardDisplayState.DISPLAY_FULL:
                ShowFullCard();
                break;
            case EWaterdeepCardDisplayState.DISPLAY_HALF:
                ShowHalfCard();
                break;
            }
            if (m_bShowingCardBack) {
                DragObject dragObject = GetComponent<DragObject>();
                if (dragObject != null) {
                    dragObject.SetIsDraggable( false);
                }
            }
            AnimateObject animateObject = GetComponent<AnimateObject>();
            if (animateObject != null) {
                Vector3 targetRotation = m_bShowingCardBack ? m_CardBackTargetRotation : Vector3.zero;
                animateObject.SetTargetInternalRotation( targetRotation, bImmediate);
            }
        }
	}

	/// <summary>
	/// Face-down cards may magnify only when the caller allows it.
	/// </summary>
	public override bool CanMagnify( bool bAllowShowingCardBack) {
		return (!m_bShowingCardBack || bAllowShowingCardBack);
	}
}
