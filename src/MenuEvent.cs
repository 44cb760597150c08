/*
 * Turns component method calls into static actions. Each public method raises its matching action,
 * so handlers subscribe to the static action and need no reference to this component. Every action
 * defaults to an empty lambda, so a call with no subscriber does nothing.
 */
using System;
using UnityEngine;
namespace QuickGolf
{
	public class MenuEvent : MonoBehaviour
	{
		public static Action OnBtnClose = () => {};
		public void BtnClose()
		{
			OnBtnClose();
		}
		public static Action OnGiftOpen = () => {};
		public void GiftOpen()
		{
			OnGiftOpen();
		}
		public static Action OnGetCoins = () => {};
		public void BtnGetCoins()
		{
			OnGetCoins();
		}
		public static Action OnBackFromThemes = () => {};
		public void BtnThemeBack()
		{
			OnBackFromThemes();
		}
		public static Action OnRateUsYes = () => {};
		public void BtnRateUsYes()
		{
			OnRateUsYes();
		}
		public static Action OnRateUsNo = () => {};
		public void BtnRateUsNo()
		{
			OnRateUsNo();
		}
		public static Action OnBtnRewVideoOK = () => {};
		public void BtnRewVideoOK()
		{
			OnBtnRewVideoOK();
		}
		public static Action OnBtnRewVideoClose = () => {};
		public void BtnRewVideoClose()
		{
			OnBtnRewVideoClose();
		}

		// Theme Action
		public static Action<string> OnThemeChange = (themeName) => { }; 
	}
}
