/*
 * Runs the animated end-game score tally on one player's card, with an Animator and coroutines
 * taking turns. Init copies the name, avatar and lord art from the parent popup's breakdown node
 * and shows the score before end-game bonuses. StartSequence fills the labels and lord icons and
 * enters step 0. AnimatorStepComplete starts the coroutine for the current step, and each
 * coroutine ends in CoroutineComplete, which advances m_currentStep and publishes NextStep to the
 * animator. Even steps count a quantity from zero and odd steps move that category's VP into the
 * total; steps 4 and 5 are skipped without corruption, and finishing step 7 calls
 * TallyCardComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// Init must run first: StartSequence refuses to start without it, and ForceEnd, ShowEnd and
/// AnimatorStepComplete read m_parent and m_arrayIndex directly.
/// </summary>
public class UIP_EndGameScoreTallyCard : MonoBehaviour
{
    public GameObject   baseNode;
    public Image        cardImage;
    public Image        m_factionImage;
    public Text         playerName;
    public Avatar_UI    avatar;

    public Text finalVP;
    public Text adventurers;
    public Text adventurersVP;
    public Text gold;
    public Text goldVP;
    public Text corruption;
    public Text corruptionVP;
    public Text lord;
    public Text lordVP;
    public GameObject expansionQuestsAndBuildings;
    public GameObject iconUndermountain;
    public GameObject iconSkullport;
    public GameObject iconCorruption;
    public GameObject iconBuilding;
	public GameObject questCardFan;
	public GameObject questCardFanTenPlusIcon;
    public Image      questCardOneToColor;
    public Image      questCardTwoToColor;
    

    public Animator m_animator;
    /// <summary>
    /// Per-tick delay for counts below m_countThresholdForTotalTimeUse.
    /// </summary>
    public float m_stepTime = 0.15f;
    public float m_totalTime = 2f;
    /// <summary>
    /// Counts of this size or more are spread across m_totalTime in all, so large numbers don't
    /// take proportionally longer; see CalculateStepTime.
    /// </summary>
    public int m_countThresholdForTotalTimeUse = 10;
    /// <summary>
    /// Paused before the first tick of both count coroutines; the end pause is used only by
    /// CountFromZero.
    /// </summary>
    public float m_countStartPauseTime   = 0.6f;
    public float m_countEndPauseTime     = 0.6f;

    // Referenced objects for player score info
    private Popup_EndGame       m_parent;
    /// <summary>
    /// -1 marks the card as not yet initialised, which StartSequence checks for.
    /// </summary>
    private int                 m_arrayIndex = -1;

    // Current animation step index
    private int m_currentStep;

    // Saved VP values for counting
    private int m_startingVP;

    // Sound
    private AudioSource m_tickClip;

    /// <summary>
    /// Stores the parent and slot index that every later call reads from. m_startingVP is the
    /// player's total minus the four end-game categories; e.g. total 62 with 10 adventurer, 5 gold,
    /// -3 corruption and 8 lord VP gives 42, which finalVP shows until counting begins.
    /// </summary>
    public void Init(Popup_EndGame parent, int arrayIndex, AudioSource tickClip)
    {
        m_parent = parent;
        m_arrayIndex = arrayIndex;
        m_tickClip = tickClip;

        playerName.text = m_parent.m_breakdownNodes[m_arrayIndex].name.text;
        avatar.SetAvatar(m_parent.m_breakdownNodes[m_arrayIndex].avatar.GetIndex(), true);

        m_startingVP = m_parent.m_breakdownNodes[m_arrayIndex].scoreState.total_vp - (m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_adventurers
                                                                                    + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_gold
                                                                                    + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_corruption
                                                                                    + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_lord);
        finalVP.text = m_startingVP.ToString();

        int lordID = m_parent.m_breakdownNodes[m_arrayIndex].lordIndexOneBased;
        // lordIndexOneBased starts at 1, so lord 1 uses m_lordImages[0].
        cardImage.sprite = m_parent.m_lordImages[lordID - 1];

    }

    public void StartSequence()
    {
        if (m_parent == null || m_arrayIndex < 0)
        {
            Debug.LogError("Attemping to start end game tally sequence without initializing!");
            return;
        }

        // Starts at -1 so the CoroutineComplete call at the end of this method lands on step 0 and
        // sets NextStep to 1.
        m_currentStep = -1;

        // The animator is told up front to bypass the corruption states; CoroutineComplete jumps
        // the matching step numbers.
        if (!m_parent.GetUseCorruption())
        {
            m_animator.SetTrigger("AdvanceSkipCorruption");
        }

        // Setup text
        adventurers.text = "+0";
        // Count labels start at +0 and each VP label shows its category total, the value CountVP
        // later drains into finalVP.
        adventurersVP.text = "+" + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_adventurers.ToString();
        gold.text = "+0";
        goldVP.text = "+" + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_gold.ToString();
        corruption.text = "+0";
        corruptionVP.text = m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_corruption.ToString();
        lord.text = "+0";
        lordVP.text = "+" + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_lord.ToString();

        m_factionImage.sprite = m_parent.m_factionImages[m_arrayIndex];
        
        // Set relevant lord parts
        int lordID = m_parent.m_breakdownNodes[m_arrayIndex].lordIndexOneBased;
        cardImage.sprite = m_parent.m_lordImages[lordID - 1];
        // Each lord ID turns on its own bonus art: two coloured quest cards for most IDs, or a
        // building, corruption, quest-fan or expansion icon. Apart from the ten-plus icon in case
        // 12, objects here are only switched on. IDs outside 1 to 17 turn nothing on and log an
        // error.
        switch(lordID)
        {
            case 1:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorArcana;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorSkullduggery;
                break;
            case 2:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorSkullduggery;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorWarfare;
                break;
            case 3:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorCommerce;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorWarfare;
                break;
            case 4:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorArcana;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorWarfare;
                break;
            case 5:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorArcana;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorPiety;
                break;
            case 6:
                iconBuilding.SetActive(true);
                break;
            case 7:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorCommerce;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorPiety;
                break;
            case 8:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorPiety;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorSkullduggery;
                break;
            case 9:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorCommerce;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorSkullduggery;
                break;
            case 10:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorPiety;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorWarfare;
                break;
            case 11:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorArcana;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorCommerce;
                break;
            case 12:
                // Lords 12 and 14 share the quest fan and differ only in the ten-plus icon.
                questCardFan.SetActive(true);
				questCardFanTenPlusIcon.SetActive(false);
                break;
            case 13:
                expansionQuestsAndBuildings.SetActive(true);
                iconUndermountain.SetActive(true);
                break;
            case 14:
                questCardFan.SetActive(true);
				questCardFanTenPlusIcon.SetActive(true);
                break;
            case 15:
                questCardOneToColor.gameObject.SetActive(true);
                questCardOneToColor.color = m_parent.questColorArcana;
                questCardTwoToColor.gameObject.SetActive(true);
                questCardTwoToColor.color = m_parent.questColorCommerce;
                break;
            case 16:
                iconCorruption.SetActive(true);
                break;
            case 17:
                expansionQuestsAndBuildings.SetActive(true);
                iconSkullport.SetActive(true);
                break;
            default:
                Debug.LogError("Unknown lord ID: " + lordID);
                break;
        }

        this.CoroutineComplete();
    }

    /// <summary>
    /// Stopping every coroutine first means no pending count can call CoroutineComplete after the
    /// skip. finalVP then takes its text straight from the breakdown node's finalVp label rather
    /// than from the counts, and the winner or loser trigger fires at once.
    /// </summary>
    public void ForceEnd()
    {
        StopAllCoroutines();

        m_animator.SetTrigger("ForceSkip");
        finalVP.text = m_parent.m_breakdownNodes[m_arrayIndex].finalVp.text;

        ShowEnd();
    }

    public void ShowEnd()
    {
        // The parent decides winner or loser from the breakdown node's playerID.
        m_animator.SetTrigger(m_parent.GetIsWinner(m_parent.m_breakdownNodes[m_arrayIndex].playerID) ?
                              "Winner" : "Loser");
    }

    public void AnimatorStepComplete()
    {
        // Dispatches on m_currentStep as last set by CoroutineComplete; a step outside 0 to 7
        // starts no coroutine, so nothing advances further from it.
        switch (m_currentStep)
        {
            case 0:
            {
                // Tick time depends on the size of this count; with the defaults, advTotal 4 ticks
                // at 0.15 s each and advTotal 20 at 0.1 s each.
                float time = this.CalculateStepTime(m_parent.m_breakdownNodes[m_arrayIndex].advTotal);
                StartCoroutine(this.CountFromZero(adventurers,
                                                  m_parent.m_breakdownNodes[m_arrayIndex].advTotal,
                                                  time));
                break;
            }
            case 1:
            {
                // We only want to do this once
                adventurers.text = String.Empty;

                float time = this.CalculateStepTime(m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_adventurers);
                // Adventurer VP is counted onto the pre-bonus score; each later VP step starts
                // from m_startingVP plus every earlier category, e.g. 42 + 10 = 52 for gold.
                int startVP = m_startingVP;
                StartCoroutine(this.CountVP(adventurersVP, finalVP,
                                            m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_adventurers,
                                            startVP, time));
                break;
            }

            case 2:
            {
                float time = this.CalculateStepTime(m_parent.m_breakdownNodes[m_arrayIndex].coinTotal);
                StartCoroutine(this.CountFromZero(gold,
                                                  m_parent.m_breakdownNodes[m_arrayIndex].coinTotal,
                                                  time));
                break;
            }
            case 3:
            {
                // We only want to do this once
                gold.text = String.Empty;

                float time = this.CalculateStepTime(m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_gold);
                // Starts where step 1 left finalVP: m_startingVP plus adventurer VP.
                int startVP = m_startingVP + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_adventurers;
                StartCoroutine(this.CountVP(goldVP, finalVP,
                                            m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_gold,
                                            startVP, time));
                break;
            }

            case 4:
            {
                float time = this.CalculateStepTime(m_parent.m_breakdownNodes[m_arrayIndex].corruptionTotal);
                StartCoroutine(this.CountFromZero(corruption,
                                                  m_parent.m_breakdownNodes[m_arrayIndex].corruptionTotal,
                                                  time));
                break;
            }
            case 5:
            {
                // We only want to do this once
                corruption.text = String.Empty;

                float time = this.CalculateStepTime(m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_corruption);
                // Adds gold VP on top, matching where step 3 left finalVP.
                int startVP = m_startingVP + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_adventurers + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_gold;
                StartCoroutine(this.CountVP(corruptionVP, finalVP,
                                            m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_corruption,
                                            startVP, time));
                break;
            }

            case 6:
            {
                // The lord count ticks lord_vp_card_count, while step 7 counts vp_from_lord.
                float time = this.CalculateStepTime(m_parent.m_breakdownNodes[m_arrayIndex].scoreState.lord_vp_card_count);
                StartCoroutine(this.CountFromZero(lord,
                                                  m_parent.m_breakdownNodes[m_arrayIndex].scoreState.lord_vp_card_count,
                                                  time));
                break;
            }
            case 7:
            {
                // We only want to do this once
                lord.text = String.Empty;

                float time = this.CalculateStepTime(m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_lord);
                // Sums all three earlier categories, so the last tick of step 7 leaves finalVP at
                // total_vp.
                int startVP = m_startingVP + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_adventurers + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_gold + m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_corruption;
                StartCoroutine(this.CountVP(lordVP, finalVP,
                                            m_parent.m_breakdownNodes[m_arrayIndex].scoreState.vp_from_lord,
                                            startVP, time));
                break;
            }
        }
    }

    /// <summary>
    /// At or above the threshold, the whole count is squeezed into m_totalTime; with the defaults,
    /// 25 steps tick at 0.08 s for 2 s in all. Below it, each tick takes m_stepTime, so 9 steps
    /// take 1.35 s. Zero and negative counts fall below the threshold and get m_stepTime.
    /// </summary>
    private float CalculateStepTime(int numSteps)
    {
        if (numSteps >= m_countThresholdForTotalTimeUse)
        {
            return (m_totalTime / numSteps);
        }

        return m_stepTime;
    }

    /// <summary>
    /// Called once from StartSequence and at the end of every count coroutine, so m_currentStep
    /// moves by one per finished step.
    /// </summary>
    private void CoroutineComplete()
    {
        // Advance to next step
        ++m_currentStep;
        m_animator.SetInteger("NextStep", (m_currentStep + 1)); // We set NextStep to the following step at the beginning of each animation step.
                                                                // When current step is valid, next step is that animation trigger to update into.

        // Skip corrpution if expansion isn't in use
        if (m_currentStep == 4 && !m_parent.GetUseCorruption())
        {
            // Step 4 becomes 6, so the lord count follows gold VP directly.
            m_currentStep += 2;
        }

        // Does it exceed the last step?
        if (m_currentStep >= 8)
        {
            // Reached when step 7's CountVP finishes (7 + 1 = 8); the parent takes over from here.
            m_parent.TallyCardComplete();
        }
    }


    /// <summary>
    /// Moves the label one unit at a time toward countTo, playing the tick sound on each change,
    /// then pauses and advances the step. A countTo of 0 skips the loop, leaving +0 and just the
    /// two pauses; a negative target counts down -1, -2 and so on.
    /// </summary>
    private IEnumerator CountFromZero(Text textNode, int countTo, float stepTime)
    {
        textNode.text = "+0";
        yield return new WaitForSeconds(m_countStartPauseTime);

        int count = 0;

        while (count != countTo)
        {
            yield return new WaitForSeconds(stepTime);
            count += ((count < countTo) ? 1 : -1);
            // A plus sign is added only for non-negative values, since negatives already carry
            // their minus sign.
            textNode.text = ((count >= 0) ? "+" : String.Empty) + count;

            m_tickClip.PlayOneShot(m_tickClip.clip);
        }

        yield return new WaitForSeconds(m_countEndPauseTime);

        CoroutineComplete();
    }

    /// <summary>
    /// Drains the category label toward zero while moving the running total one point per tick in
    /// the same direction, so the two labels always sum to the same value. E.g. countVP 3 on total
    /// 52 shows +2/53, +1/54, +0/55, and countVP -2 on total 58 shows -1/57, +0/56. Unlike
    /// CountFromZero, it has no closing pause before CoroutineComplete.
    /// </summary>
    private IEnumerator CountVP(Text textNode, Text totalNode, int countVP, int totalVPStart, float stepTime)
    {
        textNode.text = ((countVP >= 0) ? "+" : String.Empty) + countVP;

        yield return new WaitForSeconds(m_countStartPauseTime);


        while (countVP != 0)
        {
            yield return new WaitForSeconds(stepTime);
            totalVPStart += (countVP > 0) ? 1 : -1;
            countVP += (countVP < 0) ? 1 : -1;
            textNode.text = ((countVP >= 0) ? "+" : String.Empty) + countVP;
            totalNode.text = totalVPStart.ToString();

            m_tickClip.PlayOneShot(m_tickClip.clip);
        }

        CoroutineComplete();
    }
}
