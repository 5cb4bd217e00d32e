/*
 * Shows a daily reward dialog and reports the player's choice to a listener. Show(DailyReward)
 * sets up the give, gain and VIP panels and the message according to the reward type, and it may
 * point the teaching guide at a button. RefreshBox then fills in the coin amount, icon and name.
 * The button handlers, and a press on the box in LoseFocus mode, call SendEvent, which hands a
 * Result to the receiver GameObject by SendMessage or, if there is none, to the delegate. The box
 * is then hidden, and hiding resets the hide mode to LoseFocus.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BenefitModule;
using Assets.GameLogic.GameModules.VIPModule;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.Core;

public class UIImageMsgBox : MonoBehaviour
{
	public enum ResultID
	{
		YES,
		NO,
		CLOSE
	}

	public enum HideType
	{
		Manual,
		LoseFocus,
		TimeOut
	}
	/// <summary>
	/// Read by OnPress. Both Show(false) and SendEvent set it back to LoseFocus.
	/// </summary>
	public HideType BoxHideType { get; set; }

	/// <summary>
	/// SendEvent fills ResultID and CustomData. Checked is not set anywhere in this class.
	/// </summary>
	public struct Result
	{
		public ResultID ResultID;
		public object CustomData;
		public bool Checked;
	}

	public delegate void OnImageMsgBoxResult(Result result);

	public GameObject Vip;
	public GameObject Give;
	public GameObject Gain;
	public UISprite GoldIcon;
	public UISprite CoinIcon;
	public UILabel GoldLabel;
	public UILabel CoinLabel;
	public UILabel GainLabel;
	public UILabel Times;
	public UISprite Icon;
	public UILabel MsgLabel;
	public UILabel NameLabel;
	/// <summary>
	/// OnButton1Click reads its Type, so Show(DailyReward) must have run before either button is
	/// clicked.
	/// </summary>
	private DailyReward _currentReward;
	public GameObject BtnYes;
	public GameObject BtnClose;
	public GameObject UIClose;

	// Use this for initialization
	void Start ()
	{
		_defaultYes = Localization.GetString("ok");
		_defaultNO = Localization.GetString("cancle");
	}

	void OnPress(bool isDown)
	{
		// A press anywhere on the box closes it with CLOSE only in LoseFocus mode. In Manual and
		// TimeOut modes presses are ignored.
		if(BoxHideType == HideType.LoseFocus && isDown)
		{
			SendEvent(ResultID.CLOSE);
			Show(false);
		}
	}

	public bool Shown()
	{
		return gameObject.active;
	}

	public void Show(bool show)
	{
		// Switches the whole hierarchy, including the give, gain and VIP panels. Show(DailyReward)
		// then switches those panels one by one.
		gameObject.SetActiveRecursively(show);
		if (!show)
		{
			BoxHideType = HideType.LoseFocus;
		}
	}

	public void Show(DailyReward reward)
	{
		Show(true);
		_currentReward = reward;
		// Recharge swaps the coin icon; every other type shows the one the box came with.
		_defaultCoin = _defaultCoin ?? CoinIcon.spriteName;
		// Restoring the icon first means a Recharge icon set on an earlier call does not carry
		// over to a later salary or welfare box.
		CoinIcon.spriteName = _defaultCoin;
		// A type outside these four changes only the coin icon and the fields that RefreshBox
		// fills. Panel visibility and the message stay as the previous call left them.
		if(reward.Type == BenefitModule.RewardType.Salary)
		{
			MsgLabel.text = Localization.GetString("signin_salarymsg");
			Give.SetActiveRecursively(false);
			Gain.SetActiveRecursively(true);
			Vip.SetActiveRecursively(false);

			var teach =  Module<TeachingManager>.Instance;
			// The guide arrow points at the yes button only while the teaching step is the salary
			// prompt.
			if(teach.Prompt == PromptType._salary)
			{
				Module<TeachingManager>.Instance.showHorizonPrompt(BtnYes, 150, showMode._right);
				teach.setHorizonText( Localization.GetString("teach_signin_getsalary"));
			}

		}
		else if(reward.Type == BenefitModule.RewardType.Welfare)
		{
			MsgLabel.text = Localization.GetString("signin_welfaremsg");
			GoldLabel.text = reward.ConsumeGold.ToString();
			Give.SetActiveRecursively(true);
			Gain.SetActiveRecursively(true);
			Vip.SetActiveRecursively(true);
			Times.text = reward.CurrentTimes.ToString();

			var teach =  Module<TeachingManager>.Instance;
			if(teach.Prompt == PromptType._welfare)
			{
				int max = Module<VIPManager>.Instance.CurrentVipInfo.BasData.welfareTimes;
				// If the VIP level's welfare limit is 3, a CurrentTimes of 3 points the guide at
				// the yes button. Any other count points it at the close button.
				if(reward.CurrentTimes == max)
				{
					Module<TeachingManager>.Instance.showHorizonPrompt(BtnYes, 150, showMode._right);
					teach.setHorizonText( Localization.GetString("teach_signin_getwelfare"));
				}
				else
				{
					Module<TeachingManager>.Instance.showHorizonPrompt(BtnClose, 120, showMode._right);
					teach.setHorizonText( Localization.GetString("teach_close"));
				}
			}
		}
		else if(reward.Type == BenefitModule.RewardType.Recharge)
		{
			MsgLabel.text = Localization.GetString("signin_rechargemsg");
			Give.SetActiveRecursively(false);
			Gain.SetActiveRecursively(true);
			Vip.SetActiveRecursively(false);
			CoinIcon.spriteName = "item0003";
		}
		else if(reward.Type == BenefitModule.RewardType.GangSalary)
		{
			MsgLabel.text = Localization.GetString("signin_salarymsg");
			Give.SetActiveRecursively(false);
			Gain.SetActiveRecursively(true);
			Vip.SetActiveRecursively(false);
		}

		RefreshBox(reward);
	}

	private void RefreshBox(DailyReward reward)
	{
		// Recharge shows a fixed gift text instead of a number. Every other type shows the coin
		// gain shortened by ShortenNumberString.
		if(reward.Type == BenefitModule.RewardType.Recharge)
		{
			CoinLabel.text = Localization.GetString("signin_rechargegift");
		}
		else
		{
			CoinLabel.text = DRAVEVANHelper.ShortenNumberString((uint)reward.CoinGain);
		}
		Icon.spriteName = reward.icon;
		NameLabel.text = reward.name;
	}

	string _defaultYes;
	string _defaultNO;
	string _defaultCoin;
	
	private void OnButton1Click()
	{
		SendEvent(ResultID.YES);
		// Yes on a welfare reward sends the result but leaves the box open. Every other type hides
		// the box, after pointing the guide at the close control if the salary prompt is active.
		if(_currentReward.Type == BenefitModule.RewardType.Welfare)
		{
		}
		else
		{
			var teach =  Module<TeachingManager>.Instance;
			if(teach.Prompt == PromptType._salary)
			{
				Module<TeachingManager>.Instance.showHorizonPrompt(UIClose, 120, showMode._left);
				teach.setHorizonText( Localization.GetString("teach_close"));
			}

			Show(false);
		}
	}
	
	private void OnButton2Click()
	{
		// No always hides the box, after pointing the guide at the close control if the welfare
		// prompt is active.
		SendEvent(ResultID.NO);
		var teach =  Module<TeachingManager>.Instance;
		if(teach.Prompt == PromptType._welfare)
		{
			Module<TeachingManager>.Instance.showHorizonPrompt(UIClose, 120, showMode._left);
			teach.setHorizonText( Localization.GetString("teach_close"));
		}

		Show(false);
	}

	#region event sent
	
	void SendEvent(ResultID resultID)
	{
		// The hide mode is reset before the listener is notified.
		BoxHideType = HideType.LoseFocus;
		// The receiver GameObject takes priority. The delegate runs only when no receiver is set,
		// so at most one of them hears each result.
		if (_eventReceiver != null)
		{
			Result result = new Result();
			result.ResultID = resultID;
			result.CustomData = _customData;
			// SendMessage calls OnImageMsgBoxResult on every script attached to the receiver, and
			// by default it logs an error if none of them has that method.
			_eventReceiver.SendMessage("OnImageMsgBoxResult", result);
		}
		else if (_eventDelegate != null)
		{
			Result result = new Result();
			result.ResultID = resultID;
			result.CustomData = _customData;
			_eventDelegate(result);
		}
	}
	/// <summary>
	/// Set by callers to receive results by message; when it is set, the delegate is not called.
	/// </summary>
	public GameObject _eventReceiver;
	object _customData;
	OnImageMsgBoxResult _eventDelegate;
	
	#endregion
}
