/*
 * Same pattern for the game-over menu. Every public method only invokes its static action, which
 * defaults to an empty lambda. Subscribers therefore need no reference to this component, and an
 * unhandled press has no effect.
 */
using System;
using UnityEngine;
namespace QuickGolf
{
	public class MenuEventGameOver : MonoBehaviour
	{
		public static Action OnBtnSound = () => {};
		/// <summary>
		/// Raises a single sound action; whether sound turns on or off is left to the subscriber.
		/// </summary>
		public void BtnSoundOn()
		{
			OnBtnSound();
		}

		public static Action OnBtnRestart = () => { };
		public void BtnRestart()
		{
			OnBtnRestart();
		}

		public static Action OnBtnThemesShow = () => { };
		public void BtnThemeshow()
		{
			OnBtnThemesShow();
		}
		public static Action OnBtnRewVideo4Coins = () => { };
		public void BtnCoins4RewVideo()
		{
			OnBtnRewVideo4Coins();
		}
		public static Action OnBtnLike = () => { };
		public void BtnLike()
		{
			OnBtnLike();
		}
		public static Action OnBtnGift = () => { };
		public void BtnGift()
		{
			OnBtnGift();
		}
		public static Action OnBtnShare = () => { };
		public void BtnShare()
		{
			OnBtnShare();
		}
		public static Action OnBtnLeadeBoards = () => { };
		public void BtnLeadeBoards()
		{
			OnBtnLeadeBoards();
		}
		public static Action OnBtnResetAchievs = () => { };
		public void BtnResetAchievs()
		{
			OnBtnResetAchievs();
		}
		public static Action OnBtnAchievsShow = () => { };
		public void BtnAchievsShow()
		{
			OnBtnAchievsShow();
		}
	}
}
