/*
 * Shows the press-enter object and blinks it until Enter, keypad Enter or Space is pressed. It
 * then adds a System_Kill component to its own game object and settles in eEnd. The step machine
 * has the same shape as the title ones, but without fades or a menu request.
 */
using UnityEngine;

public class PressEnter : Menu_Base {
	
	//PressEnterを参照
	public GameObject	m_goPressEnter;
	
	// PEの透視度
	private	float m_fPressEnterAlpha;	
	
	// メインの処理シーケンス
	enum eMainStep
	{
		eTitleMain_Init = 0,
		eTitleMain_Wait,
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

		// There is no default case; in eEnd the switch matches nothing and no step runs.
		switch ( eStep )
		{
		case eMainStep.eTitleMain_Init:
			TitleMain_Init();
			eStep++;
			break;

		case eMainStep.eTitleMain_Wait:
			if ( TitleMain_Wait() )
			{
				// 自身を破棄
				gameObject.AddComponent<System_Kill>();
				// Moving to eEnd right after adding System_Kill keeps the component from being
				// added again on later frames.
				eStep++;
			}
			break;
		}

		if ( eStep != m_eMainStep )
		{
			m_eMainStep = eStep;
		}
	}

	private void TitleMain_Init(){
		// 描画する
		m_goPressEnter.renderer.enabled = true;
	}
	private bool TitleMain_Wait(){

		// The 0.5 threshold splits each 1.0 cycle evenly: a phase up to 0.5 draws alpha 1.0, and
		// above it draws 0.7.
		m_fPressEnterAlpha = ( m_fPressEnterAlpha + GetDeltaTime() ) % 1.0f;

		float fAlpha = 0.0f;
		if( m_fPressEnterAlpha > 0.5f ){
			fAlpha = 0.7f;
		}else{
			fAlpha = 1.0f;
		}
		m_goPressEnter.renderer.material.color = new Color( 1.0f, 1.0f, 1.0f, fAlpha );

		bool bEnd = false;
		if ( Input.GetKeyDown( KeyCode.Return ) || Input.GetKeyDown( KeyCode.KeypadEnter ) || Input.GetKeyDown(KeyCode.Space) )
		{
			bEnd = true;
		}

		return bEnd;
	}
}
