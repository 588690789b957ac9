/*
 * Waits for the first left mouse press and then opens a tweet-composition page in the browser,
 * prefilled with text that includes the current score. Once m_bTweeted is set, later presses no
 * longer open it.
 */
using UnityEngine;

// 多分○だけどゲーム内でやるようの関係でここに配置しておく
public class UI_TwitterButton : MonoBehaviour {

	bool m_bTweeted = false;
	
	// Update is called once per frame
	void Update () {

		// ツイート済み
		if ( m_bTweeted ) { return; }

		if ( Input.GetKeyDown( KeyCode.Mouse0 ) )
		{
			SetTweet();
			m_bTweeted = true;
		}

	}

	private void SetTweet()
	{
		// The message is escaped before it is appended as the text parameter, so the score and the
		// symbols in it survive the query string.
		Application.OpenURL("http://twitter.com/intent/tweet?text="+WWW.EscapeURL("３軸回転落ちものパズル「△TRIRIS」で"+Game_Info.GetScore_Now()+"点獲得！ #GGJ14 #GGJOsaka #TRIRIS http://globalgamejam.org/2014/games/%E2%97%81triris"));
	}
}
