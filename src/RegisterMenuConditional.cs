/*
 * Builds a themed menu: Awake sets up layout and popup state, then reads a saved theme index and
 * applies it before registering with the ScreenManager.
 */
using UnityEngine;


  public class RegisterMenuConditional : RegisterMenu {

  public string m_themeVariableName;

  [System.Serializable]
	public struct Theme
	{
		public Animator	   animator;
		public GameObject[] nodes;
	}
	public Theme[] m_themes;


  protected override void Awake ()
  {
	

    ScreenManager screenManager = ScreenManager.instance;

    if ( screenManager == null )
    {
      Debug.LogError( "RegisterMenu::Awake() - Could not find scene manager!" );
      return;
    }

    animator = gameObject.GetComponent<Animator>();
    canvasGroup = gameObject.GetComponent<CanvasGroup>();

    if(!isBuiltInPopup)
    {
      RectTransform rt = gameObject.GetComponent<RectTransform>();
      rt.offsetMin = new Vector2(0.0f, 0.0f);
      rt.offsetMax = new Vector2(0.0f, 0.0f);
    }
    else
	{
		isPopup = true;

		if (canvasGroup != null)
		{
			canvasGroup.ignoreParentGroups = true;
		}
	}
	

    sceneName = menuName.ToString();
    
    // The saved index defaults to 0 when the key has never been written.
    int targetTheme = PlayerPrefs.GetInt(m_themeVariableName, 0);
    
    // This runs after the GetComponent lookup, so the chosen theme's animator replaces the one
    // found on this object.
    SetTheme(targetTheme);

    if ( canvasGroup == null )
    {
      Debug.LogError( "RegisterMenu::Awake() - Menu canvas group not found for scene " + sceneName );
    }

    screenManager.Register(this);

  }

  public void SetTheme( int themeIndex)
  {
    // With two themes, a saved index of 3 falls back to theme 0, and 0 is saved again.
    if (themeIndex >=  m_themes.Length)
    {
      themeIndex = 0;
      PlayerPrefs.SetInt(m_themeVariableName,0);
    }


    animator = m_themes[themeIndex].animator;

			
    for (int i = 0; i < m_themes.Length; i++)
    {
      for (int j = 0; j < m_themes[i].nodes.Length; j++) {

          // Each node stays active only if it belongs to the chosen theme.
          m_themes[i].nodes[j].SetActive( i == themeIndex );
      }
    }
			
  }

}
