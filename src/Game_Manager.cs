/*
 * Drives the in-game scene as a step machine. It resets the score, fades in and sets the system
 * move flag. It then waits until Game_FieldManager reports that the field has ended, clears the
 * flag, blacks out and requests the title menu. The instance stores itself in a static field on
 * Awake and clears it on OnDisable, so GetInst returns null outside that window. The move flags
 * form a boolean array indexed by kind, which other code sets and queries through SetMoveOK and
 * IsMoveOK.
 */
using UnityEngine;

public class Game_Manager : Menu_Base {

	// メインの処理シーケンス
	enum eMainStep
	{
		eFirst_Init = 0,
		eFirst_Wait,
		eFadeI_Init,
		eFadeI_Wait,
		eControl_Init,
		eControl_Wait,
		eFadeO_Init,
		eFadeO_Wait,
		eLast_Init,
		eLast_Wait,
		eEnd,
	}
	private eMainStep	m_eMainStep;

	// 動作可能フラグ
	public enum eMoveOKFlagKind
	{
		eSystem = 0,
		eGame,
		ePause,

		/// <summary>
		/// eEnumMax sizes the flag array, so new kinds must be added before it.
		/// </summary>
		eEnumMax,
	}
	private bool[]	m_bMoveOKFlag = new bool[(int)eMoveOKFlagKind.eEnumMax];

	// ----------------------------------------
	// static メンバ変数
	// ----------------------------------------
	static private Game_Manager g_srcInst;


	// ==============================
	// 外部I/F
	// ==============================
	// Game_Managerのインスタンス取得
	static public Game_Manager GetInst()
	{
		return g_srcInst;
	}

	// ==============================
	// protected/private メソッド
	// ==============================
	// Use this for initialization
	protected void Awake () {
		// If another Game_Manager runs Awake later, it replaces this reference; GetInst returns
		// whichever instance was set last.
		g_srcInst = this;	// インスタンス設定

		Initialize();
	}
	private void OnDisable()
	{
		g_srcInst = null;
	}

	private void Initialize()
	{
		// Every flag starts false, so IsMoveOK reports false for every kind until a step or a
		// caller sets it.
		for ( int i=0; i<(int)eMoveOKFlagKind.eEnumMax; ++i )
		{
			m_bMoveOKFlag[i] = false;
		}
	}



	// Update is called once per frame
	protected override void MenuUpdate () {

		// 現在の状態検知
		eMainStep eStep = m_eMainStep;			// チェック用

		switch ( eStep )
		{
		case eMainStep.eFirst_Init:
			Game_Info.InitScore();	// スコア初期化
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
		case eMainStep.eControl_Init:
			// 処理OKにする
			SetMoveOK( eMoveOKFlagKind.eSystem, true );
			eStep++;
			break;

		case eMainStep.eControl_Wait:
			if ( Control_Wait() )
			{
				eStep++;
			}
			break;

		// ------------------------------
		case eMainStep.eFadeO_Init:
			SetSystemBlackOut();
			// The system flag is cleared in the same step that starts the black-out, so
			// IsMoveOK(eSystem) is false for the whole fade out.
			SetMoveOK( eMoveOKFlagKind.eSystem, false );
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

	/// <summary>
	/// The enum value is cast to int and indexes the array directly; passing eEnumMax would be out
	/// of range.
	/// </summary>
	public void SetMoveOK( eMoveOKFlagKind eKind, bool bFlag ){ m_bMoveOKFlag[(int)eKind] = bFlag; }
	public bool IsMoveOK( eMoveOKFlagKind eKind ){ return m_bMoveOKFlag[(int)eKind]; }

	//
	private bool Control_Wait()
	{
		// This is polled every frame during eControl_Wait, so Game_FieldManager's instance must
		// exist by then.
		return Game_FieldManager.GetInst().IsEnd();
	}
}
