/*
 * Tints a list of glow images: Awake applies m_DefaultColor, and SetColor writes only the red,
 * green and blue of the new color onto each non-null image.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlowColorAdjust : MonoBehaviour
{
    [SerializeField]
    private Image[] m_GlowImageList;

    [SerializeField]
    private Color m_DefaultColor = Color.white;
    private Color m_CurrentColor;

	// Use this for initialization
	private void Awake()
    {
	    SetDefaultColor();
	}

    public void SetDefaultColor()
    {
        SetColor(m_DefaultColor);
    }

    public void SetColor(Color newColor)
    {
        m_CurrentColor = newColor;
        if(m_GlowImageList != null)
        {
            for (int i = 0; i < m_GlowImageList.Length; ++i)
            {
                Image current = m_GlowImageList[i];
                if(current != null)
                {
                    // Starting from the image's own color keeps its alpha, so setting white
                    // (1,1,1,1) on an image at alpha 0.4 gives (1,1,1,0.4).
                    Color setColor = current.color;
                    setColor.r = m_CurrentColor.r;
                    setColor.g = m_CurrentColor.g;
                    setColor.b = m_CurrentColor.b;
                    current.color = setColor;
                }
            }
        }
    }

}
