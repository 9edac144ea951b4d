/*
 * Shows a PvP level's remaining time and a three-second start countdown. Each active frame,
 * onPointProcess updates timeText. Once the loading screen is hidden, the first frame sets endTm
 * to now + 3 and sets the static InPvpReadyTime. If isNeedStart is set, it also hides the
 * joystick. The countdown tag is then picked by the seconds left. OnDisable clears endTm and
 * restores movement, so the countdown runs again on the next enable.
 */
using UnityEngine;
using Cross;
using NetSocket.Request;
using NetSocket;
using XLua;


[LuaCallCSharp]
public class PvpGuide : MonoBehaviour
{
	public static bool InPvpReadyTime = false;
	public UILabel timeText;
	public UILabel time321;
	public bool isNeedStart;
		
	private long now_tm = 0;
	private string time32;
	private long endTm=0;
	private long nowTm;
	private long oldTm;

	private void OnEnable()
	{
		time32 = "[timer3]";
	}

	private void OnDisable()
	{
		endTm = 0;
		InPvpReadyTime = false;
		ChangePlayMoveState(true);
	}


	public void OnClickExit()
	{
		GameManager.audioManager.PlayPeristSoundWithName("jm_ty_1", "jm_ty_1", false, true);
        UIToolTipManager.Instance.ShowDialogTip(SystemManager.database.GetLanguagePark("newpanel", "quitCurLvl"), delegate ()
		{
			GameDataManager.levelData.OutLevel();
		}
		, null, true, "确 定", "取 消");
	}
	
	private void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			onPointProcess();
		}

	}

    /// <summary>
    /// The joystick is toggled only while GUIManager.Instance exists.
    /// </summary>
    public void ChangePlayMoveState(bool isActivate)
    {
        if (GUIManager.Instance != null)
        {
			WorldManager.Instance.ShowJoyStick(isActivate);
        }
    }

	public void onPointProcess()
	{
		now_tm = Connection.cur_server_tm / 1000;
		if(GUIManager.CopyGuidePanel._endTm > now_tm)
		{
			string txt = UIUtility.get_time((uint)GUIManager.CopyGuidePanel._endTm - (uint)now_tm, true, true);
			timeText.text = txt;
		}
		if (SystemManager.Loading.gameObject.activeSelf == false)
		{
			// endTm is 0 only before the first post-loading frame, so the deadline is set once per
			// enable.
			if (endTm == 0)
			{
				endTm = Connection.cur_server_tm / 1000 + 3;
				InPvpReadyTime = true;
				if(isNeedStart)
				{
					ChangePlayMoveState(false);
				}
			}

			// Worked example with endTm = T + 3. At T the tag is [timer3], at T+1 [timer2], at T+2
			// [timer1], at T+3 the start tag shows and movement returns, and at T+4 the text
			// clears.
			if(endTm > now_tm){
				if(endTm - now_tm == 3)
				{
					time32 = "[timer3]";
				}else if(endTm - now_tm == 2)
				{
					time32 = "[timer2]";

				}else if(endTm - now_tm == 1)
				{
					time32 = "[timer1]";
				}
				nowTm = (endTm - now_tm);
			}else if(endTm == now_tm)
			{
				time32 = "[kai][shi]";
				InPvpReadyTime = false;

				if(isNeedStart)
				{
					ChangePlayMoveState(true);
				}
			}else
			{
				time32 = string.Empty;
				setTimeText(time32);
				// If a frame skipped the exact second of endTm, movement is still restored here.
				if(InPvpReadyTime)
				{
					InPvpReadyTime = false;
					if(isNeedStart)
					{
						ChangePlayMoveState(true);
					}
				}
			}

			if(oldTm != nowTm)
			{
				oldTm = nowTm;
			}


			if (time32 != string.Empty)
			{
				setTimeText(time32);
			}
		}
	}


	private void setTimeText(string text)
	{
		// When isNeedStart is false the countdown label is always blank.
		if(isNeedStart)
		{
			time321.text = text;
		}else
		{
			time321.text = string.Empty;
		}
	}

	public PvpGuide()
	{
		// This default applies before Unity applies any serialized value.
		isNeedStart = true;
	}
    
}
