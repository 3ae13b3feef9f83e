/*
 * Fills an MBGrid with buff icons, one for each buff slot whose count is positive. Each list index
 * maps to MB_BUFF_TYPE counting up from MONEY_BONUS. A refresh clears the grid, inserts icons
 * without repositioning, and lays them out once at the end. With tooltips on, pressing an icon
 * fades its tooltip in and releasing fades it out. With tooltips off, the icon's press trigger and
 * collider are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBBuffCounter : MBGrid
{
	public bool refreshBuffByUserInfo = false;
	/// <summary>
	/// Upper bound on slots read by the user-info overload; the list overload uses a fixed 3
	/// instead.
	/// </summary>
	public int countMaxBuff = 3;

	void OnEnable()
	{
		if (refreshBuffByUserInfo)
			RefreshBuffByUserInfo();
	}
	
	public void RefreshBuffByUserInfo(bool bToolTip = true)
	{
		RemoveAll();
		
		MB_BUFF_TYPE type = MB_BUFF_TYPE.MONEY_BONUS;
		// type advances on every pass, even when a slot is skipped, so index i always means
		// MONEY_BONUS + i. Example: counts [0, 2, 5] give EXP_BONUS x2 and POINT_BONUS x5.
		for (int i = 0; i < MBUserInfo.Instance.m_listBuffCount.Count && i < countMaxBuff; ++i)
		{
			if (MBUserInfo.Instance.m_listBuffCount[i].Val > 0)
				InsertBuff(type, MBUserInfo.Instance.m_listBuffCount[i].Val, bToolTip, false);
			type += 1;
		}
		
		resetPosAll();
	}
	
	public void RefreshBuffByUserInfo(List<MBInt> listBuffCount, bool bToolTip = true)
	{
		RemoveAll();
		
		MB_BUFF_TYPE type = MB_BUFF_TYPE.MONEY_BONUS;
		// Capped at three slots regardless of countMaxBuff.
		for (int i = 0; i < listBuffCount.Count && i < 3; ++i)
		{
			if (listBuffCount[i].Val > 0)
				InsertBuff(type, listBuffCount[i].Val, bToolTip, false);
			type += 1;
		}
		
		resetPosAll();
	}

	public void InsertBuff(MB_BUFF_TYPE type, int num, bool bTooltip = false, bool bResetPos = true)
	{
		// Types at or past MAX insert nothing.
		if (type >= MB_BUFF_TYPE.MAX)
			return;
		
		// Appends at the end, since the index passed is the current element count.
		GameObject obj = InsertObject(m_objElements.Count, 0, bResetPos);
		MBUIBinder binder = obj.GetComponent<MBUIBinder>();
		UISprite iconSprite = binder.GetUI(0)
			.GetComponent<UISprite>();

		// A negative count hides the count label; zero still shows "x0".
		if (num < 0) 
		{
			binder.GetUI(1).SetActive (false);
		} 
		else 
		{
			binder.GetUI(1).GetComponent<UILabel>().text = "x" + num.ToString();
		}
		
		UIEventTrigger eventTrigger = obj.GetComponent<UIEventTrigger>();
		GameObject tooltip = binder.GetUI(2);
		
		if (bTooltip)
		{
			UILabel label = binder.GetUI(3).GetComponent<UILabel>();
			label.text = buffTipText(type);
			
			tooltip.SetActive(false);

			TweenScale tween = tooltip.GetComponent<TweenScale>();
			// EventDelegate.Set replaces any earlier press handler on the trigger, so reused icons
			// do not pile up handlers.
			EventDelegate.Set(eventTrigger.onPress, delegate()
			                  {
				if(!tooltip.activeSelf)
				{
					tooltip.SetActive(true);
					// Clears the hide callback left by a previous release, so finishing the show
					// tween does not deactivate the tooltip.
					tween.onFinished.Clear();
					tween.method = UITweener.Method.EaseIn;
					tween.tweenFactor = 0;
					tween.PlayForward();
				}
			});
			
			EventDelegate.Set(eventTrigger.onRelease, delegate()
			                  {
				if(tooltip.activeSelf)
				{
					// The tooltip is deactivated only once the reverse tween has finished.
					tween.SetOnFinished(delegate(){
						tween.gameObject.SetActive(false);
					});
					tween.tweenFactor = 1;
					tween.PlayReverse();
				}
			});
		}
		else
		{
			Object.Destroy(eventTrigger);
			Object.Destroy(obj.GetComponent<BoxCollider>());
		}
		
		iconSprite.spriteName = buffIconName(type);
	}
	
	public static string buffIconName(MB_BUFF_TYPE type)
	{
		switch(type)
		{
		case MB_BUFF_TYPE.MONEY_BONUS: return "buff_icon1";
		case MB_BUFF_TYPE.EXP_BONUS: return "buff_icon2";
		case MB_BUFF_TYPE.POINT_BONUS: return "buff_icon3";
		case MB_BUFF_TYPE.SALARY_BONUS: return "buff_icon4";
		case MB_BUFF_TYPE.FIRST_BONUS: return "buff_icon5";
		case MB_BUFF_TYPE.GEM_BONUS: return "buff_icon6";
		default: return "buff_icon1";
		}
	}
	
	public static string buffTipText(MB_BUFF_TYPE type)
	{
		switch(type)
		{
		case MB_BUFF_TYPE.MONEY_BONUS: return MBText.inappbuff_desc1;
		case MB_BUFF_TYPE.EXP_BONUS: return MBText.inappbuff_desc2;
		case MB_BUFF_TYPE.POINT_BONUS: return MBText.inappbuff_desc3;
		case MB_BUFF_TYPE.SALARY_BONUS: return MBText.inappbuff_desc4;
		case MB_BUFF_TYPE.FIRST_BONUS:return MBText.inappbuff_desc5;
		case MB_BUFF_TYPE.GEM_BONUS:return MBText.inappbuff_desc6;
		default: return "buff_icon1";
		}
	}
}
