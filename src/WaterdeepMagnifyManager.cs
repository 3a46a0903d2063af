/*
 * Specializes the base magnify behavior for game cards. It picks where a magnified card flies to,
 * finds the nearest face-up card on each side so the player can step left or right, and fills a
 * panel of action buttons from the selection hints for the card. StartMagnifyCard sets up the
 * neighbors, the buttons and a swipe drag callback before calling the base, and
 * RemoveMagnifiedCard undoes that setup. The two neighbor fields are shared state read by the
 * arrow handlers and the swipe callback. The button order built in StartMagnifyCard must match the
 * order OnMagnifiedCardActionButtonPressed rebuilds.
 */
using UnityEngine;

public class WaterdeepMagnifyManager : MagnifyManager
{
	[SerializeField] private WaterdeepGame m_WaterdeepGame;

	[SerializeField] private AnimationLocator m_TutorialMagnifyCardLocator;

	[SerializeField] private AnimationLocator m_EndGameMagnifyCardLocator;

	[SerializeField] private GameObject m_MagnifiedCardButtonLeft;

	[SerializeField] private GameObject m_MagnifiedCardButtonRight;

	[SerializeField] private GameObject m_MagnifiedCardActionButtonPanel;

	[SerializeField] private GameObject[] m_MagnifiedCardActionButtons;

	/// <summary>
	/// Defaults for the serialized rate fields below; values set in the inspector replace them.
	/// </summary>
	private const float k_DefaultMovementRateXY = 32.0f;
	private const float k_DefaultMovementRateZ = 384.0f;
	private const float k_DefaultRotationRate = 720.0f;
	private const float k_DefaultScaleRate = 1.8f;

	[SerializeField] private float m_MagnifyMovementRateXY = k_DefaultMovementRateXY;
	[SerializeField] private float m_MagnifyMovementRateZ  = k_DefaultMovementRateZ;
	[SerializeField] private float m_MagnifyRotationRate   = k_DefaultRotationRate;
	[SerializeField] private float m_MagnifyScaleRate      = k_DefaultScaleRate;

    /// <summary>
    /// Both flags start on and change only through the public setters; neighbors are read in
    /// StartMagnifyCard, action buttons there and again at press time.
    /// </summary>
    private bool m_bEnableNeighborButtons = true;
    private bool m_bEnableMagnifyActionButtons = true;
	/// <summary>
	/// Nearest face-up neighbors found by StartMagnifyCard; null means there is no step in that
	/// direction. RemoveMagnifiedCard clears both.
	/// </summary>
	private WaterdeepCard m_MagnifiedCardNeighborLeft;
	private WaterdeepCard m_MagnifiedCardNeighborRight;

	/// <summary>
	/// Pushes the configured rates onto the card's animator, each multiplied by 5 while the
	/// end-game popup is active, so the default XY rate of 32 becomes 160. It is called on both
	/// magnify and removal, so each trip uses the multiplier in force at that moment. A card
	/// without an AnimateObject is left alone.
	/// </summary>
	private void SetMagnifyRates(CardObject magnifyCard)
	{
		AnimateObject animateObject = magnifyCard.GetComponent<AnimateObject>();
		if (animateObject != null)
		{
			float rateMultiplier = 1.0f;
            
            // End game locator is WAY out there
			if (m_WaterdeepGame.GetIsEndGamePopupActive())
			{
				rateMultiplier = 5.0f;
			}

			animateObject.SetAnimateMovementRateXY(m_MagnifyMovementRateXY * rateMultiplier);
			animateObject.SetAnimateMovementRateZ(m_MagnifyMovementRateZ * rateMultiplier);
			animateObject.SetAnimateRotationRate(m_MagnifyRotationRate * rateMultiplier);
			animateObject.SetAnimateScaleRate(m_MagnifyScaleRate * rateMultiplier);
		}
	}

	/// <summary>
	/// The end-game locator wins while that popup is active. Otherwise the tutorial locator is used
	/// during an unfinished tutorial when the current or previous step targets this card. In every
	/// other case the base locator is used.
	/// </summary>
	public override AnimationLocator GetMagnifyCardLocator(CardObject magnifyCard)
	{
		if (m_WaterdeepGame != null)
		{
            if(m_EndGameMagnifyCardLocator != null)
            {
                if(m_WaterdeepGame.GetIsEndGamePopupActive())
                    return m_EndGameMagnifyCardLocator;
            }

			if (m_TutorialMagnifyCardLocator != null)
			{
				Tutorial tutorial = m_WaterdeepGame.GetTutorial();
				if (tutorial != null && !tutorial.IsCompleted())
				{
					TutorialStep tutorialStep = tutorial.GetCurrentStep();
					// The current step counts if it is either a select-option or an advisor-check
					// step; the previous-step check below accepts only select-option.
					if((tutorialStep.m_StepFlags & (uint)TutorialStep.EStepFlags.StepFlag_SelectOption) != 0 ||
						(tutorialStep.m_StepFlags & (uint)TutorialStep.EStepFlags.StepFlag_AdvisorCheckMessage) != 0)
					{
						ushort selectionId = tutorialStep.GetSelectionID();
						// A selection ID of 0 matches any card; otherwise only the matching
						// instance, e.g. step ID 12 sends only card 12 to the tutorial locator.
						if((selectionId == 0) ||
							(selectionId == magnifyCard.GetCardInstanceID()))
						{
							return m_TutorialMagnifyCardLocator;
						}
					}

					// also check for the end of tutorial previously to
					// ensure the final (after the sort) selection of the continue
					// banner in the stat area doesn't pop over from where it should be
					TutorialStep prevTutorialStep = tutorial.GetPreviousStep();
					if((prevTutorialStep.m_StepFlags & (uint)TutorialStep.EStepFlags.StepFlag_SelectOption) != 0)
					{
						ushort prevSelectionId = prevTutorialStep.GetSelectionID();
						if((prevSelectionId == 0) ||
							(prevSelectionId == magnifyCard.GetCardInstanceID()))
						{
							return m_TutorialMagnifyCardLocator;
						}
					}
				}
			}
		}

		// Reached when m_WaterdeepGame is unset, the tutorial is finished, or no popup or tutorial
		// case matched.
		return base.GetMagnifyCardLocator(magnifyCard);
	}

    public void SetEnableNeighborButtons (bool bEnable)
    {
        m_bEnableNeighborButtons = bEnable;
    }

    public void SetEnableMagnifyActionButtons(bool bEnable)
    {
        m_bEnableMagnifyActionButtons = bEnable;
    }


	/// <summary>
	/// Turns a drag on the magnified card into a swipe. The pointer data is cleared so the drag
	/// does not carry on and no click fires.
	/// </summary>
	private void MagnifyCardDragCallback (DragObject dragObject, UnityEngine.EventSystems.PointerEventData eventData)
	{
		eventData.pointerDrag = null;
		eventData.dragging = false;
		eventData.eligibleForClick = false;
		
		// Only mostly horizontal movement counts; vertical or equal deltas do nothing.
		if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
		{
			// A positive x delta shows the left neighbor and a negative one the right, e.g. delta
			// (5, -3) shows the left neighbor.
			if (eventData.delta.x > 0.0f)
			{
				if (m_MagnifiedCardNeighborLeft != null)
				{
					OnMagnifiedCardButtonLeftPressed();
				}
			}
			else
			{
				if (m_MagnifiedCardNeighborRight != null)
				{
					OnMagnifiedCardButtonRightPressed();
				}
			}
		}
	}

    
	/// <summary>
	/// The neighbor search and button setup run before the base call and happen even when the base
	/// returns false; only the rates and the swipe hookup depend on its success. The action panel
	/// is hidden and both neighbors cleared first, so nothing carries over from the previous card.
	/// </summary>
	public override bool StartMagnifyCard(CardObject magnifyCard)
	{
		if (m_MagnifiedCardActionButtonPanel != null)
		{
			m_MagnifiedCardActionButtonPanel.SetActive(false);
		}
		m_MagnifiedCardNeighborLeft = null;
		m_MagnifiedCardNeighborRight = null;
		// With neighbor buttons disabled both neighbors stay null, which hides both arrows and
		// makes the swipe callback do nothing.
		if (m_bEnableNeighborButtons)
		{
			GameObject card = magnifyCard.gameObject;
			Transform parent = card.transform.parent;
			int siblingIndex = magnifyCard.transform.GetSiblingIndex();

			// A card inside a building is searched one level up: parent and index become the
			// building's, and each candidate building with exactly one child is swapped for that
			// child.
			bool isChild = false;
			WaterdeepBuilding building = parent.gameObject.GetComponent<WaterdeepBuilding>();
			if (building != null)
			{
				isChild = true;
				parent = building.transform.parent;
				siblingIndex = building.transform.GetSiblingIndex();
			}

			// A MagnifyNeighborConnection on the container gives the order through left/right
			// links instead of sibling order. Each walk stops on null or on arriving back at the
			// start, so a chain that loops round ends there.
			MagnifyNeighborConnection magnifyNeighborConnection = parent.gameObject.GetComponent<MagnifyNeighborConnection>();
			if (magnifyNeighborConnection != null)
			{
				MagnifyNeighborConnection neighborConnection = magnifyNeighborConnection.GetNeighborLeft();
				while (neighborConnection != null && neighborConnection != magnifyNeighborConnection)
				{
					// Only the first child of each connection is examined, and inactive objects
					// are skipped.
					Transform cardTransform = neighborConnection.transform.GetChild(0);
					if (cardTransform != null)
					{
						GameObject cardGameObject = cardTransform.gameObject;
						if (cardGameObject != null && cardGameObject.activeInHierarchy)
						{
							if (isChild)
							{
								WaterdeepBuilding cardBuilding = cardGameObject.GetComponent<WaterdeepBuilding>();
								if (cardBuilding != null && cardBuilding.transform.childCount == 1)
								{
									cardGameObject = cardBuilding.transform.GetChild(0).gameObject;
								}
							}

							// If the object is not a card, the card is taken from the owner of its
							// AnimatePlaceholder.
							m_MagnifiedCardNeighborLeft = cardGameObject.GetComponent<WaterdeepCard>();
							if (m_MagnifiedCardNeighborLeft == null)
							{
								AnimatePlaceholder animatePlaceholder = cardGameObject.GetComponent<AnimatePlaceholder>();
								if (animatePlaceholder != null)
								{
									AnimateObject animateObject = animatePlaceholder.GetOwner();
									if (animateObject != null)
									{
										m_MagnifiedCardNeighborLeft = animateObject.GetComponent<WaterdeepCard>();
									}
								}
							}
						}
					}

					// A face-down card is dropped and the walk goes on, so the result is the
					// closest face-up card in that direction.
					if (m_MagnifiedCardNeighborLeft != null)
					{
						if (m_MagnifiedCardNeighborLeft.IsShowingCardBack())
						{
							m_MagnifiedCardNeighborLeft = null;
						}
						else
						{
							break;
						}
					}
					neighborConnection = neighborConnection.GetNeighborLeft();
				}
					
				// The same walk, mirrored to the right through GetNeighborRight.
				neighborConnection = magnifyNeighborConnection.GetNeighborRight();
				while (neighborConnection != null && neighborConnection != magnifyNeighborConnection)
				{
					Transform cardTransform = neighborConnection.transform.GetChild(0);
					if (cardTransform != null)
					{
						GameObject cardGameObject = cardTransform.gameObject;
						if (cardGameObject != null && cardGameObject.activeInHierarchy)
						{
							if (isChild)
							{
								WaterdeepBuilding cardBuilding = cardGameObject.GetComponent<WaterdeepBuilding>();
								if (cardBuilding != null && cardBuilding.transform.childCount == 1)
								{
									cardGameObject = cardBuilding.transform.GetChild(0).gameObject;
								}
							}

							m_MagnifiedCardNeighborRight = cardGameObject.GetComponent<WaterdeepCard>();
							if (m_MagnifiedCardNeighborRight == null)
							{
								AnimatePlaceholder animatePlaceholder = cardGameObject.GetComponent<AnimatePlaceholder>();
								if (animatePlaceholder != null)
								{
									AnimateObject animateObject = animatePlaceholder.GetOwner();
									if (animateObject != null)
									{
										m_MagnifiedCardNeighborRight = animateObject.GetComponent<WaterdeepCard>();
									}
								}
							}
						}
					}

					if (m_MagnifiedCardNeighborRight != null)
					{
						if (m_MagnifiedCardNeighborRight.IsShowingCardBack())
						{
							m_MagnifiedCardNeighborRight = null;
						}
						else
						{
							break;
						}
					}
					neighborConnection = neighborConnection.GetNeighborRight();
				}
			}
			else
			{
				// Without a connection, neighbors are plain siblings scanned outward from the
				// card. A card at index 3 checks 2, 1 and 0 and stops at the first active, face-up
				// card.
				for ( ; siblingIndex > 0; --siblingIndex)
				{
					Transform childTransform = parent.GetChild(siblingIndex - 1);
					if (childTransform != null)
					{
						GameObject childGameObject = childTransform.gameObject;
						if (childGameObject != null && childGameObject.activeInHierarchy)
						{
							if (isChild)
							{
								WaterdeepBuilding childBuilding = childGameObject.GetComponent<WaterdeepBuilding>();
								if (childBuilding != null && childBuilding.transform.childCount == 1)
								{
									childGameObject = childBuilding.transform.GetChild(0).gameObject;
								}
							}

							m_MagnifiedCardNeighborLeft = childGameObject.GetComponent<WaterdeepCard>();
							if (m_MagnifiedCardNeighborLeft == null)
							{
								AnimatePlaceholder animatePlaceholder = childGameObject.GetComponent<AnimatePlaceholder>();
								if (animatePlaceholder != null)
								{
									AnimateObject animateObject = animatePlaceholder.GetOwner();
									if (animateObject != null)
									{
										m_MagnifiedCardNeighborLeft = animateObject.GetComponent<WaterdeepCard>();
									}
								}
							}
						}
					}

					if (m_MagnifiedCardNeighborLeft != null)
					{
						if (m_MagnifiedCardNeighborLeft.IsShowingCardBack())
						{
							m_MagnifiedCardNeighborLeft = null;
						}
						else
						{
							break;
						}
					}
				}
				
				// The left scan used up siblingIndex, so it is reset to the card's position, or
				// its building's, before scanning right.
				siblingIndex = magnifyCard.transform.GetSiblingIndex();
				if (isChild)
				{
					siblingIndex = building.transform.GetSiblingIndex();
				}

				// Scanning right from index 3 in a parent with 6 children checks 4 and then 5.
				for ( ; siblingIndex + 1 < parent.childCount; ++siblingIndex)
				{
					Transform childTransform = parent.GetChild(siblingIndex + 1);
					if (childTransform != null)
					{
						GameObject childGameObject = childTransform.gameObject;
						if (childGameObject != null && childGameObject.activeInHierarchy)
						{
							if (isChild)
							{
								WaterdeepBuilding childBuilding = childGameObject.GetComponent<WaterdeepBuilding>();
								if (childBuilding != null && childBuilding.transform.childCount == 1)
								{
									childGameObject = childBuilding.transform.GetChild(0).gameObject;
								}
							}

							m_MagnifiedCardNeighborRight = childGameObject.GetComponent<WaterdeepCard>();
							if (m_MagnifiedCardNeighborRight == null)
							{
								AnimatePlaceholder animatePlaceholder = childGameObject.GetComponent<AnimatePlaceholder>();
								if (animatePlaceholder != null)
								{
									AnimateObject animateObject = animatePlaceholder.GetOwner();
									if (animateObject != null)
									{
										m_MagnifiedCardNeighborRight = animateObject.GetComponent<WaterdeepCard>();
									}
								}
							}
						}
					}

					if (m_MagnifiedCardNeighborRight != null)
					{
						if (m_MagnifiedCardNeighborRight.IsShowingCardBack())
						{
							m_MagnifiedCardNeighborRight = null;
						}
						else
						{
							break;
						}
					}
				}
			}
		}

		// Each arrow shows only when a neighbor exists on that side.
		if (m_MagnifiedCardButtonLeft != null)
		{
			m_MagnifiedCardButtonLeft.SetActive(m_MagnifiedCardNeighborLeft != null);
		}
		if (m_MagnifiedCardButtonRight != null)
		{
			m_MagnifiedCardButtonRight.SetActive(m_MagnifiedCardNeighborRight != null);
		}
		
		// A nonzero drag selection ID replaces the card instance ID as the key for hints;
		// OnMagnifiedCardActionButtonPressed repeats the same rule.
		DragObject dragObject = magnifyCard.GetComponent<DragObject>();
		if (m_bEnableMagnifyActionButtons)
        {
            ushort dragSelectionId = (ushort)magnifyCard.GetCardInstanceID();
            if (dragObject != null && dragObject.GetDragSelectionID() != 0)
            {
                dragSelectionId = dragObject.GetDragSelectionID();
            }
            System.Collections.Generic.List<ushort> hints = GameOptions.GetSelectionHints(
				dragSelectionId);
            // With no hints the panel stays hidden from the start of this method, and the buttons
            // are not touched.
            if (hints.Count > 0)
            {
				if (m_MagnifiedCardActionButtonPanel != null)
				{
					m_MagnifiedCardActionButtonPanel.SetActive(true);
				}

                int buttonIndex = 0;
                
                foreach (ushort hint in hints)
                {
                    // Hints beyond the number of buttons get no button.
                    if (buttonIndex >= m_MagnifiedCardActionButtons.Length)
                    {
                        break;
                    }

                    // Hints with no display text get no button. A hint takes one button, with the
                    // text of its first mapping entry that has one. The order here must match
                    // OnMagnifiedCardActionButtonPressed so that each button index maps to the
                    // same hint.
                    for (int i = 0; i < InterfaceSelectionHints.m_DragSelectionHintMapping.Length; ++i)
                    {
                        if (InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_SelectionHint == hint &&
							InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_OptionTextDisplay != string.Empty)
                        {
                            GameObject button = m_MagnifiedCardActionButtons[buttonIndex++];
                            button.SetActive(true);

                            Transform buttonTextTransform = button.transform.Find("Text");
                            if (buttonTextTransform != null)
                            {
                                UnityEngine.UI.Text buttonText = buttonTextTransform.gameObject.GetComponent<UnityEngine.UI.Text>();
                                if (buttonText != null)
                                {
                                    buttonText.text = InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_OptionTextDisplay;
                                }
                            }
                            break;
                        }
                    }
                }

                // Buttons left unfilled are hidden, so none keeps the text it had for an earlier
                // card.
                while (buttonIndex < m_MagnifiedCardActionButtons.Length)
                {
                    GameObject button = m_MagnifiedCardActionButtons[buttonIndex++];
                    button.SetActive(false);
                }
            }
        }

		if (base.StartMagnifyCard(magnifyCard))
		{
			SetMagnifyRates(magnifyCard);
			
			if (dragObject != null)
			{
				// Swiping is turned on when at least one arrow button exists, whether or not
				// neighbors were found. A WaterdeepAnimationLocator target is also set to
				// ECardDragType.Always.
				if ((m_MagnifiedCardButtonLeft != null) ||
					(m_MagnifiedCardButtonRight != null))
				{
					WaterdeepAnimationLocator meagnifyCardLocator = GetMagnifyCardLocator(magnifyCard) as WaterdeepAnimationLocator;
					if (meagnifyCardLocator != null)
					{
						meagnifyCardLocator.SetCardDragType(ECardDragType.Always);
					}

					dragObject.SetIsDraggable(true);
					dragObject.AddOverrideDragCallback(MagnifyCardDragCallback);
				}
			}
            
            return true;
		}
        
		return false;
	}

	/// <summary>
	/// Undoes StartMagnifyCard, but only after the base removal succeeds; if it fails nothing here
	/// changes. Rates are reapplied with the popup multiplier as it stands now. The card stops
	/// being draggable, the swipe callback is removed, and the panel, arrows and neighbors are
	/// cleared.
	/// </summary>
	public override bool RemoveMagnifiedCard(CardObject magnifyCard)
	{
		if (!base.RemoveMagnifiedCard(magnifyCard))
			return false;
		SetMagnifyRates(magnifyCard);
		
		DragObject dragObject = magnifyCard.GetComponent<DragObject>();
		if (dragObject != null)
		{
			dragObject.SetIsDraggable(false);
			dragObject.RemoveOverrideDragCallback(MagnifyCardDragCallback);
		}

		if (m_MagnifiedCardActionButtonPanel != null)
		{
			m_MagnifiedCardActionButtonPanel.SetActive(false);
		}
		if (m_MagnifiedCardButtonLeft != null)
		{
			m_MagnifiedCardButtonLeft.SetActive(false);
		}
		if (m_MagnifiedCardButtonRight != null)
		{
			m_MagnifiedCardButtonRight.SetActive(false);
		}
		m_MagnifiedCardNeighborLeft = null;
		m_MagnifiedCardNeighborRight = null;
		return true;
	}

	/// <summary>
	/// Moves the magnification to the left neighbor. Presses are ignored while either card is still
	/// animating.
	/// </summary>
	public void OnMagnifiedCardButtonLeftPressed()
	{
		WaterdeepCard magnifiedCard = GetMagnifiedCard() as WaterdeepCard;
		if (magnifiedCard == null || m_MagnifiedCardNeighborLeft == null)
			return;

		AnimateObject unmagnifyCardAnimator = magnifiedCard.GetComponent<AnimateObject>();
		if (unmagnifyCardAnimator.IsAnimating())
			return;

		WaterdeepCard magnifyMagnifiedCard = m_MagnifiedCardNeighborLeft;
		if (magnifyMagnifiedCard == null)
			return;

		AnimateObject magnifyCardAnimator = magnifyMagnifiedCard.GetComponent<AnimateObject>();
		if (magnifyCardAnimator.IsAnimating())
			return;

		magnifiedCard.Unmagnify(false, true);
		magnifyMagnifiedCard.Magnify(false, false);
	}

	/// <summary>
	/// Mirror of the left handler, using the right neighbor.
	/// </summary>
	public void OnMagnifiedCardButtonRightPressed()
	{
		WaterdeepCard magnifiedCard = GetMagnifiedCard() as WaterdeepCard;
		if (magnifiedCard == null || m_MagnifiedCardNeighborRight == null)
			return;

		AnimateObject unmagnifyCardAnimator = magnifiedCard.GetComponent<AnimateObject>();
		if (unmagnifyCardAnimator.IsAnimating())
			return;

		WaterdeepCard magnifyMagnifiedCard = m_MagnifiedCardNeighborRight;
		if (magnifyMagnifiedCard == null)
			return;

		AnimateObject magnifyCardAnimator = magnifyMagnifiedCard.GetComponent<AnimateObject>();
		if (magnifyCardAnimator.IsAnimating())
			return;

		magnifiedCard.Unmagnify(false, true);
		magnifyMagnifiedCard.Magnify(false, false);
	}

    /// <summary>
    /// Finds the pressed button's hint by rebuilding the hint list and counting only hints with
    /// display text, as StartMagnifyCard did when it assigned the buttons. With hints [A, B, C]
    /// where B has no text, button 0 is A and button 1 is C.
    /// </summary>
    public void OnMagnifiedCardActionButtonPressed (GameObject button_pressed)
    {
        if (!m_bEnableMagnifyActionButtons)
        {
            return;
        }

        CardObject cardObject = GetMagnifiedCard();
        if (cardObject == null)
        {
            return;
        }

        ushort dragSelectionId = (ushort)cardObject.GetCardInstanceID();
        DragObject dragObject = cardObject.GetComponent<DragObject>();
        if (dragObject != null && dragObject.GetDragSelectionID() != 0)
        {
            dragSelectionId = dragObject.GetDragSelectionID();
        }
        int buttonIndex = 0;
        System.Collections.Generic.List<ushort> hints = GameOptions.GetSelectionHints(
            dragSelectionId);
        foreach (ushort hint in hints)
        {
            if (buttonIndex >= m_MagnifiedCardActionButtons.Length)
            {
                break;
            }

            bool bHasText = false;
            for (int i = 0; i < InterfaceSelectionHints.m_DragSelectionHintMapping.Length; ++i)
            {
                if (InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_SelectionHint == hint &&
                    InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_OptionTextDisplay != string.Empty)
                {
                    bHasText = true;
                    break;
                }
            }
            if (!bHasText)
            {
                continue;
            }

            GameObject button = m_MagnifiedCardActionButtons[buttonIndex++];
            // A button that does not match still advances the index, which keeps the count in step
            // with the button order.
            if (button != button_pressed)
            {
                continue;
            }

            // When the option is selected the card is unmagnified and the search ends.
            if (GameOptions.SelectOptionByInstanceIDAndHint(dragSelectionId, hint))
            {
                WaterdeepCard waterdeepCard = cardObject as WaterdeepCard;
                if (waterdeepCard != null)
                {
                    waterdeepCard.Unmagnify(false, true);
                }
                break;
            }
        }
    }

	/// <summary>
	/// Unmagnifies the current card unless it is mid-animation; nothing happens if the magnified
	/// card is not a WaterdeepCard.
	/// </summary>
	public void OnUnmagnifyButtonPressed()
	{
		WaterdeepCard magnifiedCard = GetMagnifiedCard() as WaterdeepCard;
		if (magnifiedCard == null)
			return;

		AnimateObject animator = magnifiedCard.GetComponent<AnimateObject>();
		if (animator.IsAnimating())
			return;

		magnifiedCard.Unmagnify(false, true);
	}
}
