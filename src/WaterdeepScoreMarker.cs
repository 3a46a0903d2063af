using UnityEngine;
using UnityEngine.UI;

public class WaterdeepScoreMarker : MonoBehaviour
{    
    public GameObject m_baseObj;

    //Victory Point Game Objects
    public GameObject m_vpMarker;
    public GameObject m_vpMarkerNeg;
    public GameObject m_glowMarker;

    //Victory Point Text Components
    public Text m_vpText;
    public Text m_vpTextNeg;
    [HideInInspector]
    public int m_vp;
    [HideInInspector]
    public int m_vpLocation;

    /// <summary>
    /// numHundreds counts hundreds of points, so 3 shows "300". Zero hides the positive marker but
    /// still writes "0" into its text. The glow and negative marker are always hidden here.
    /// </summary>
    public void SetMarker(uint numHundreds)
    {
        m_baseObj.SetActive(true);

        m_glowMarker.SetActive(false);
        m_vpMarkerNeg.SetActive(false);

        //Show Marker if currently applicable        
        if(numHundreds == 0)
        {
            m_vpMarker.SetActive(false);
        }
        else
        {
            m_vpMarker.SetActive(true);
        }

        //Update The Text To Indicate the Change
        m_vpText.text = (numHundreds * 100).ToString();
    }

    /// <summary>
    /// Shows only the negative marker and prints the score as given, so -5 shows "-5". The glow and
    /// positive marker are hidden.
    /// </summary>
    public void SetMarkerNegative(int score)
    {
        m_baseObj.SetActive(true);
        m_glowMarker.SetActive(false);
        m_vpMarker.SetActive(false);
        m_vpMarkerNeg.SetActive(true);

        //Update The Text To Indicate the Change
        m_vpTextNeg.text = score.ToString();
    }


}
