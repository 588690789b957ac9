/*
 * Runs a step machine on each MenuUpdate call. It hides the press-enter object, fades the screen
 * in, then shows and blinks that object until Enter, keypad Enter or Space is pressed. It then
 * plays the decide sound, blacks the screen out and asks the system menu manager for the title
 * menu. Each step either does its work once and advances, or polls a condition and advances when
 * it holds. The new step is written back at the end of the call, so at most one step advances per
 * call.
 */
using UnityEngine;

public class First_Manager : Menu_Base {

	//PressEnterを参照
	public GameObject	m_goPressEnter;

	// PEの透視度
	private	float m_fPressEnterAlpha;	

	// メインの処理シーケンス
	enum eMainStep
	{
		eFirst_Init = 0,
		eFirst_Wait,
		eFadeI_Init,
		eFadeI_Wait,
		eTitleMain_Init,
		eTitleMain_Wait,
		eFadeO_Init,
		eFadeO_Wait,
		eLast_Init,
		eLast_Wait,
		eEnd,
	}

	// 現在の処理シーケンス
	private eMainStep	m_eMainStep;

	// ====================
	// protected/private メソッド
	// ====================


	// Update is called once per frame
	protected override void MenuUpdate () {
		// 現在の状態検知
		eMainStep eStep = m_eMainStep;			// チェック用

		// Steps come in Init/Wait pairs, and eStep++ relies on the enum's declared order, so any
		// new step must be inserted where it should run.
		switch ( eStep )
		{
		case eMainStep.eFirst_Init:
			First_Init();
			eStep++;
			break;

		case eMainStep.eFirst_Wait:
			// 特に使用しない
			eStep++;
			break;

		// ------------------------------
		case eMainStep.eFadeI_Init:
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
		case eMainStep.eTitleMain_Init:
			TitleMain_Init();
			eStep++;
			break;

		case eMainStep.eTitleMain_Wait:
			if ( TitleMain_Wait() )
			{
				Sound_Manager.GetInst().PlaySound( eSoundID.eSystem_Decide );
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
			// The request is issued only once, because the step then moves to eEnd, which does
			// nothing.
			System_MenuManager.GetInst().SetMenuRequest( System_MenuManager.eSystemMenuKind.eTitle );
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
	
	private void First_Init(){
		// 初期描画しない
		m_goPressEnter.renderer.enabled = false;
	}
	private void TitleMain_Init(){
		// 初期描画する
		m_goPressEnter.renderer.enabled = true;
	}
	private bool TitleMain_Wait(){

		// The phase adds the value from GetDeltaTime and wraps at 1.0. For example, 0.95 + 0.1
		// gives 0.05, which is not above 0.1, so alpha is 1.0 for about the first tenth of each
		// cycle and 0.7 for the rest.
		m_fPressEnterAlpha = ( m_fPressEnterAlpha + GetDeltaTime() ) % 1.0f;

		float fAlpha = 0.0f;
		if( m_fPressEnterAlpha > 0.1f ){
			fAlpha = 0.7f;
		}else{
			fAlpha = 1.0f;
		}
		m_goPressEnter.renderer.material.color = new Color( 1.0f, 1.0f, 1.0f, fAlpha );

		bool bEnd = false;
		// GetKeyDown is true only on the frame the key goes down, so holding a key does not keep
		// ending the wait.
		if ( Input.GetKeyDown( KeyCode.KeypadEnter ) || Input.GetKeyDown( KeyCode.Return ) || Input.GetKeyDown(KeyCode.Space) )
		{
			bEnd = true;
		}

		return bEnd;
	}
}
