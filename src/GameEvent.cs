/*
 * Static actions that gameplay code raises and GameController subscribes to. Each starts as an
 * empty lambda, so raising one with no listener does not throw.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
	public class GameEvent
	{
	    public static Action<bool> OnLevelComplete = (isGroundTouch) => {};
		public static Action OnGameOverFromClose = () => {};
		public static Action OnOutOfBounds = () => {};
		public static Action OnTimeUp = () => {};
		public static Action OnNewSpot = () => {};
		public static Action<bool> OnRestartLevel = (isReActiveCoin) => {};
		public static Action OnRestartGame = () => { };
	}
}
