/*
 * Scene-wide shake that nudges this transform along local x for _duration seconds after each
 * Shake. LateUpdate calls HandleShake each frame, which adds GetStrength times the frame time to
 * x. Once the time is up, it sets x to 0.
 */
using UnityEngine;

namespace CustomTools {
	public class Shaker : MonoSingleton<Shaker> {

		[SerializeField]
		AnimationCurve _moveCurve;
		[SerializeField]
		float _maxMove = 10;
		[SerializeField]
		float _duration = 0.2f;
		[SerializeField]
		float _frequency = 1;

		bool _isShaking = false;
		float _startTime;
		public void Shake() {
			_isShaking = true;
			_startTime = Time.time;
		}


		void LateUpdate() {
			if(_isShaking) {
				HandleShake();
			}
		}

		void HandleShake() {

			float strength = GetStrength();
			float translation = strength * Time.deltaTime;
			if(_startTime + _duration < Time.time) {
				_isShaking = false;
			}

			Vector3 pos = transform.localPosition;
			// When the shake ends, x snaps to 0 whatever it was before the shake began.
			pos.x = _isShaking ? pos.x + translation : 0;
			transform.localPosition = pos;
		}

		float GetStrength() {
			if(_duration == 0) {
				return 0;
			}
			// x is zero when Shake is called and grows as time passes. progress is x divided by
			// _duration, and both the curve sample and the sine are taken from these values.
			float x = Time.time - _startTime;
			float progress = x/_duration;
			float animationProgres = _moveCurve.Evaluate(progress);

			float movePower = Mathf.Lerp(_maxMove, 0, animationProgres);

			return Mathf.Sin(x* _frequency) * movePower;
		}
	}
}
