/*
 * Animates one pooled score label: StartAnim fills the counter, sizes the label from the board's
 * cell size, then runs a fade, a two-axis move and a scale in parallel. The fade-in chains into
 * the fade-out, whose completion calls Clean. OnRelease stops all three animations before the
 * pooled object is released.
 */
using UnityEngine;
using CustomTools;
using MemoryManagement;
using CustomAnim;
using UnityEngine.UI;

namespace ixvito
{
	public class ScoreParticle : CustomParticle
	{
		[SerializeField]
		private Vector2 _sizeRatio;
		[SerializeField]
		private CustomCount _count;
		[SerializeField]
		private AnimConfig _fadeInConfig;
		[SerializeField]
		private AnimConfig _fadeOutConfig;
		[SerializeField]
		private FadeAnim _fadeAnim;
		private AnimConfig _yMoveInstance;
		[SerializeField]
		private AnimComponentUI _moveAnim;
		[SerializeField]
		private AnimConfig _scaleConfig;
		[SerializeField]
		private AnimComponentUI _scaleAnim;
		
		public void StartAnim (int score, string prefix, Vector3 start, Vector3 target, AnimConfig yMoveModel)
		{
			_count.count = score;
			_count.SetPrefix(prefix, false);

			// Centered anchors make anchoredPosition relative to the parent's center, which the
			// move animation drives.
			RectTransform rt = GetComponent<RectTransform>();
			Vector3 pos = rt.position;
			pos.z = -25;
			rt.position = pos;
			rt.anchorMin = Vector2.one * 0.5f;
			rt.anchorMax = Vector2.one * 0.5f;

			Vector2 size = _sizeRatio * MonoSingleton<GameBoard>.instance.cellSize;
			float r = MonoSingleton<BubbleLibrary>.instance.GetBubbleSize(EBubbleType.Blast, 1);
			
			rt.sizeDelta = size;

			// Starting from fade 0 keeps a reused particle from showing its previous opacity when
			// the fade-in begins.
			_fadeAnim.fade.value = 0f;
			_fadeAnim.fade.StartAnimAt(_fadeInConfig, 0f, StartFadeOut, null);

			SetYMoveInstance(yMoveModel, start, target);
			_moveAnim.anchoredPosition.StartAnimAt(_yMoveInstance, 0f, null, null);

			_scaleAnim.scale.StartAnimAt(_scaleConfig, 0f, null, null);
		}


		private void StartFadeOut()
		{
			_fadeAnim.fade.StartAnim(_fadeOutConfig, 0f, Clean, null);
		}

		/// <summary>
		/// Gets its AnimConfig once from AnimationManager and reuses it on every later use of the
		/// pooled particle; only duration, delay and curve come from the model, while the two
		/// channels take start and target from the arguments.
		/// </summary>
		private void SetYMoveInstance(AnimConfig yMoveModel, Vector2 start, Vector2 target)
		{
			if(_yMoveInstance == null)
				_yMoveInstance = MonoSingleton<AnimationManager>.instance.GetAnimConfig();
			_yMoveInstance.Init(2);
			_yMoveInstance.Set(yMoveModel.duration, yMoveModel.delay, yMoveModel.curve);
			_yMoveInstance.start[0] = start.x;
			_yMoveInstance.start[1] = start.y;
			_yMoveInstance.target[0] = target.x;
			_yMoveInstance.target[1] = target.y;
		}

		public override void OnRelease ()
		{
			_fadeAnim.fade.Stop(false);
			_moveAnim.anchoredPosition.Stop(false);
			_scaleAnim.scale.Stop(false);
			base.OnRelease ();
		}
	}
}
