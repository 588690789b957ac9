using UnityEngine;

/// <summary>
/// Sits on the system object. It shows the opening first and swaps menus on request, clearing the
/// previous menu as a change of scene would. It also owns the black cover the menus fade through.
/// </summary>
public class System_MenuManager : MonoBehaviour {

	// Menu kinds, in the order of m_goMenuList
	public enum eSystemMenuKind
	{
		eFirst = 0,
		eTitle,
		eGame,
	}

	/// <summary>
	/// One prefab per eSystemMenuKind; each root is named after its manager class.
	/// </summary>
	public GameObject[]	m_goMenuList;

	private bool			m_bMenuRequest;
	private eSystemMenuKind	m_eMenuRequest;

	/// <summary>
	/// Alpha of the cover, 1 being black. It starts black, so the opening fades in.
	/// </summary>
	private float	m_fFadeAlpha = 1.0f;
	private bool	m_bFadeIn;
	private static readonly float sc_fFadeSec = 0.5f;

	static private System_MenuManager g_srcInst;

	static public System_MenuManager GetInst()
	{
		return g_srcInst;
	}

	void Awake () {
		g_srcInst = this;
		SetMenuRequest( eSystemMenuKind.eFirst );
	}

	/// <summary>
	/// Taken up on the next Update.
	/// </summary>
	public void SetMenuRequest( eSystemMenuKind eKind )
	{
		m_eMenuRequest = eKind;
		m_bMenuRequest = true;
	}

	public void SetFadeIn () { m_bFadeIn = true; }
	public bool IsFadeInEnd () { return m_fFadeAlpha <= 0.0f; }
	public void SetBlackOut () { m_bFadeIn = false; }
	public bool IsBlackOutEnd () { return m_fFadeAlpha >= 1.0f; }

	// Update is called once per frame
	void Update () {
		float fStep = Time.deltaTime / sc_fFadeSec;
		m_fFadeAlpha = Mathf.Clamp01( m_bFadeIn ? m_fFadeAlpha - fStep : m_fFadeAlpha + fStep );

		if ( !m_bMenuRequest ) return;
		m_bMenuRequest = false;

		// Every root object but this one goes, as on a change of scene.
		foreach ( GameObject goRoot in FindObjectsOfType( typeof(GameObject) ) )
		{
			if ( goRoot.transform.parent == null && goRoot != gameObject )
			{
				Destroy( goRoot );
			}
		}
		Instantiate( m_goMenuList[(int)m_eMenuRequest] );
	}

	void OnGUI () {
		if ( m_fFadeAlpha <= 0.0f ) return;
		GUI.color = new Color( 0.0f, 0.0f, 0.0f, m_fFadeAlpha );
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), Texture2D.whiteTexture );
	}
}
