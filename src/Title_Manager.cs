/*
 * Runs the title screen. It loads and instantiates a model prefab, starts the title music, fades
 * in, and waits for a confirm key to open a difficulty menu drawn in OnGUI. A second confirm
 * stores the choice through Game_Info.SetStartClass, plays the decide sound, stops the music and,
 * after the black-out, requests the game menu. MenuUpdate and OnGUI share state through fields:
 * menu_open turns drawing on, timer_target steers the eased timer, and choose_mode holds the
 * highlighted entry. The static cube-kill flag, read through IsKillCube, turns true when the
 * difficulty is confirmed.
 */
using UnityEngine;

public class Title_Manager : Menu_Base {

	// メインの処理シーケンス
	enum eMainStep
	{
		eFirst_Init = 0,
		eFirst_Wait,
		eFadeI_Init,
		eFadeI_Wait,
		eTitleMain1_Init,
		eTitleMain1_Wait,
		eTitleMain2_Init,
		eTitleMain2_Wait,
		eFadeO_Init,
		eFadeO_Wait,
		eLast_Init,
		eLast_Wait,
		eEnd,
	}

	// 現在の処理シーケンス
	private eMainStep	m_eMainStep;

	//=============================/
	private bool m_bDecide;
	/// <summary>
	/// This flag is static, so IsKillCube can read it without an instance reference; it is set back
	/// to false in eFirst_Init.
	/// </summary>
	static bool m_bCubeKill;
	private bool menu_open;
	private float timer;
	/// <summary>
	/// This is the value that timer eases toward in OnGUI, which sets the x positions of the menu
	/// rectangles and the black object; it is set to -2 on confirm.
	/// </summary>
	private float timer_target = 1f;
	private Texture2D blacktexture;
	private Texture2D easytexture;
	private Texture2D normaltexture;
	private Texture2D hardtexture;
	private Texture2D easy_hotexture;
	private Texture2D normal_hotexture;
	private Texture2D hard_hotexture;
	/// <summary>
	/// The value -1 means nothing is chosen yet; on the first menu frame, OnGUI's default case
	/// replaces it with 1.
	/// </summary>
	private int choose_mode = -1;
	/// <summary>
	/// Up-key state: 0 means idle, 1 means pressed, 2 means released. The selection moves only
	/// after the release.
	/// </summary>
	int u_push = 0;
	int d_push = 0;
	private GameObject	block;
	private GameObject	black;
	private GameObject black_prefab;
	private GameObject	camera;
	//=============================/
	private GameObject	live;
	
	// ====================
	// 外部I/F
	// ====================
	public static bool IsKillCube()
	{
		return m_bCubeKill;
	}
	
	// ====================
	// protected/private メソッド
	// ====================

	protected override void MenuUpdate () {

		// 現在の状態検知
		eMainStep eStep = m_eMainStep;			// チェック用
		
		switch ( eStep )
		{
		case eMainStep.eFirst_Init:
			m_bCubeKill = false;

			// The prefab is instantiated once in this step, and the clone is not kept in a field.
			live = Resources.Load( "Game/Live2DModel_o" ) as GameObject;
			
			Instantiate ( live );
			eStep++;

			break;
		case eMainStep.eFirst_Wait:
			// 特に使用しない
			eStep++;
			break;
			
			// ------------------------------
		case eMainStep.eFadeI_Init:
			Sound_Manager.GetInst().PlayMusic( eMusicID.eMenu_Title );
			SetSystemFadeIn();
			eStep++;
			break;
		case eMainStep.eFadeI_Wait:
			if ( IsSystemFadeInEnd() )
			{
				eStep++;
			}
			break;
			
			// ------------------------------
		case eMainStep.eTitleMain1_Init:
			TitleMain1_Init();
			eStep++;
			break;
			
		case eMainStep.eTitleMain1_Wait:
			if ( TitleMain1_Wait() )
			{
				timer_target = 1f;
				eStep++;
			}
			break;

			// ------------------------------
		case eMainStep.eTitleMain2_Init:
			TitleMain2_Init();
			eStep++;
			break;
			
		case eMainStep.eTitleMain2_Wait:
			if ( TitleMain2_Wait() )
			{
				// A target of -2 makes timer fall, which raises both 280 - timer*80 for the black
				// object and the rectangles' x, so both move right.
				timer_target = -2f;
				m_bCubeKill = true;
				Sound_Manager.GetInst().PlaySound( eSoundID.eSystem_Decide );
				Sound_Manager.GetInst().StopMusic();
				eStep++;
			}
			break;

		// ------------------------------
		case eMainStep.eFadeO_Init:
			SetSystemBlackOut();
			eStep++;
			break;
		case eMainStep.eFadeO_Wait:
			if ( IsSystemBlackOutEnd() )
			{
				eStep++;
			}
			break;
			
			// 常設シーケンス
		case eMainStep.eLast_Init:
			eStep++;
			break;
		case eMainStep.eLast_Wait:
			// ゲーム画面へ
			System_MenuManager.GetInst().SetMenuRequest( System_MenuManager.eSystemMenuKind.eGame );
			eStep++;
			break;
		case eMainStep.eEnd:
			break;
			
		default:
			Debug.LogError( "ERROR!" );
			break;
		}
		
		if ( eStep != m_eMainStep )
		{
			m_eMainStep = eStep;
		}
	}
	private void TitleMain1_Init(){

		//タイトルポジション
		blacktexture = Resources.Load( "kari" ) as Texture2D;
		easytexture = Resources.Load( "easy" ) as Texture2D;
		normaltexture = Resources.Load( "normal" ) as Texture2D;
		hardtexture = Resources.Load( "hard" ) as Texture2D;

		easy_hotexture = Resources.Load( "easy_nana" ) as Texture2D;
		normal_hotexture = Resources.Load( "normal_nana" ) as Texture2D;
		hard_hotexture = Resources.Load( "hard_nana" ) as Texture2D;


		//initial location  
		block = (GameObject)Resources.Load( "Game/Game_Block_Normal" );
		GameObject camera_prefab = Resources.Load( "GUICamera" ) as GameObject;
		black_prefab = Resources.Load( "Game/black" ) as GameObject;

		Instantiate( camera_prefab );
		// Find looks the clone up by the default name that Instantiate gives it, with "(Clone)"
		// appended to the prefab name.
		camera = GameObject.Find( "GUICamera(Clone)" );
	}
	private bool TitleMain1_Wait(){
		if ( Input.GetKeyDown( KeyCode.KeypadEnter ) || Input.GetKeyDown( KeyCode.Return ) || Input.GetKeyDown(KeyCode.Space) )
		{
			// SendMessage calls Cube_Ini on the components of the camera clone found in
			// TitleMain1_Init.
			camera.SendMessage( "Cube_Ini" );

			black = Instantiate(black_prefab,new Vector3(287f,0,-118f),Quaternion.identity)as GameObject;
			Debug.Log( camera );
			// menu_open stays true from here on, which also keeps OnGUI drawing the menu.
			menu_open = true;
		}
		return menu_open;
	}

	private void TitleMain2_Init(){

	}
	private bool TitleMain2_Wait(){

		bool bEnd = false;
		if ( Input.GetKeyDown( KeyCode.KeypadEnter ) || Input.GetKeyDown( KeyCode.Return ) || Input.GetKeyDown(KeyCode.Space) )
		{
			bEnd = true;
			// After its first menu frame, OnGUI keeps choose_mode in 0..2, and SetStartClass maps
			// that to start level 0, 2 or 4.
			Game_Info.SetStartClass( choose_mode );
		}

		return bEnd;
	}

	void OnGUI(){
		if (menu_open == true ) {
			// Each OnGUI call moves timer one fifth of the way to timer_target; from 0 toward 1
			// this gives 0.2, 0.36, then 0.488. OnGUI can run several times per frame, so the
			// easing follows the number of GUI events rather than frames.
			timer = (timer * 4f + timer_target) / 5f;


			black.transform.position = new Vector3( 280f - timer*80f , black.transform.position.y, black.transform.position.z);
			// Each rectangle starts a sixth of the screen width in from the right edge and shifts
			// left by timer*100. The three rectangles' y is 2/13, 6/13 and 10/13 of the screen
			// height. For example, a width of 1200 with timer 1 gives x = 1200 - 200 - 100 = 900.
			Rect easy_rect = new Rect( (int)(Screen.width - Screen.width / 6 - timer*100), Screen.height *2/13 , (int)(Screen.width - timer*100) ,Screen.height/4 + Screen.height/12 );	
			Rect normal_rect = new Rect( (int)(Screen.width - Screen.width / 6 - timer*100), Screen.height *6/13 , (int)(Screen.width - timer*100) ,Screen.height*7/12 + Screen.height/12 );
			Rect hard_rect = new Rect( (int)(Screen.width - Screen.width / 6 - timer*100), Screen.height *10/13 , (int)(Screen.width - timer*100) ,Screen.height*11/12 + Screen.height/12 );

			if ( Input.GetKeyDown( KeyCode.UpArrow ) ){
				u_push = 1;
				Debug.Log ("choose_mode");
			}
			if (u_push == 1 && Input.GetKeyUp (KeyCode.UpArrow)) {
				u_push = 2;
			}
			// Up wraps the selection from 0 to 2. Down, below, does the same the other way and
			// wraps from 2 to 0, also on key release.
			if (u_push == 2) {
				choose_mode--;
				if( choose_mode<0 ){
					choose_mode = 2;
				}
				u_push = 0;
			}

			if ( Input.GetKeyDown( KeyCode.DownArrow ) ){
				d_push = 1;
			}
			if (d_push == 1 && Input.GetKeyUp (KeyCode.DownArrow)) {
				choose_mode++;
				if( choose_mode >=3 ){
					choose_mode = 0;
				}
				d_push = 0;
			}

			// The highlighted texture marks the chosen entry. The default case covers the initial
			// -1 and draws normal as the chosen one.
			switch (choose_mode) {
			case 0:
				GUI.Label ( easy_rect, easy_hotexture);
				GUI.Label ( normal_rect, normaltexture) ;
				GUI.Label ( hard_rect, hardtexture) ;
				break;

			case 1:
				GUI.Label ( easy_rect, easytexture) ;
				GUI.Label ( normal_rect, normal_hotexture);
				GUI.Label ( hard_rect, hardtexture) ;
				break;

			case 2:
				GUI.Label ( easy_rect, easytexture) ;
				GUI.Label ( normal_rect, normaltexture) ;
				GUI.Label ( hard_rect, hard_hotexture);
				break;

			default:
				GUI.Label ( easy_rect, easytexture) ;
				GUI.Label ( normal_rect, normal_hotexture);
				GUI.Label ( hard_rect, hardtexture) ;
				choose_mode = 1;
				break;

			}
		}
	}
	/// <summary>
	/// R_timer and R_mode expose the eased timer and the current selection to other components.
	/// </summary>
	public float R_timer(){
		return timer;
	}
	public int R_mode(){
		return choose_mode;
	}
}
