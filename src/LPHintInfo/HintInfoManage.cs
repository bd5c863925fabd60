using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LPHintInfo
{
	/// <summary>
	/// Screen effects over the game.
	/// </summary>
	public static class HintInfoManage
	{
		public static float blackFadeTime = 0.3f;

		/// <summary>
		/// The screen fades to black, the action runs while it is black (so a jump it makes is not
		/// seen), then the screen fades back. The fades ignore the time scale.
		/// </summary>
		public static void PlayBlackEffect(Action onBlack)
		{
			GameObject canvas = new GameObject("BlackEffect");
			canvas.AddComponent<Canvas>();
			Image black = new GameObject("Black").AddComponent<Image>();
			black.transform.SetParent(canvas.transform, false);
			black.color = new Color(0, 0, 0, 0);
			black.DOFade(1, blackFadeTime).SetUpdate(true).OnComplete(delegate {
				if (onBlack != null)
					onBlack();
				black.DOFade(0, blackFadeTime).SetUpdate(true).OnComplete(delegate { UnityEngine.Object.Destroy(canvas); });
			});
		}
	}
}
