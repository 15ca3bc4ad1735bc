/*
 * Makes an object wander. GoAway animates its local position toward a random offset, then ComeBack
 * plays the fixed return config, which calls GoAway again, looping until StopAnim. The go-away
 * config is copied once into a private instance, so each trip can overwrite its target without
 * changing the serialized config.
 */
using UnityEngine;
using System;
using CustomAnim;
using CustomTools;

namespace ixvito
{
	[RequireComponent(typeof(AnimComponent2D))]
	public class WanderAnim : MonoBehaviour
	{
		#region fields

		[SerializeField] private AnimConfig _goAwayConfig;
		[SerializeField] private AnimConfig _comeBackConfig;
        private AnimConfig _goAwayInstance = null;
		
		private AnimComponent2D _anim;

		#endregion
		
		#region unity API
		
		void Awake()
		{
			_anim = GetComponent<AnimComponent2D>();
		}

		#endregion

		#region public
		
		public void StartAnim()
		{
			if (_goAwayInstance == null)
			{
                _goAwayInstance = AnimationManager.instance.GetAnimConfig();
                _goAwayInstance.Copy(_goAwayConfig, true);
			}

			GoAway();
		}

		#endregion
		
		#region private
		
		void GoAway()
		{
			Vector2 randomTarget = GetRandomTarget();
			// Only the first two target values are replaced; the rest of the copied config stays
			// as set.
			_goAwayInstance.target[0] = randomTarget.x;
			_goAwayInstance.target[1] = randomTarget.y;
			_anim.localPosition.StartAnim(_goAwayInstance, 0, ComeBack);
		}

		Vector2 GetRandomTarget()
		{
			float angle = UnityEngine.Random.Range(-180f, 180f);
			Vector2 target = new Vector2(_goAwayConfig.target[0], _goAwayConfig.target[1]);
			// The distance is the length of the configured target times the cell size. For
			// example, a target of (3,4) and a cell size of 0.5 give 2.5; the direction is a
			// random angle from -180 to 180 degrees.
			float distance = target.magnitude * GameBoard.instance.cellSize;

			Vector2 destination = MathHelper.ProjectPoint(transform.position, angle, distance);
			// Subtracting the world position turns the projected world point back into an offset
			// from where the object is now.
			Vector2 destinationRelatif = destination - new Vector2(transform.position.x, transform.position.y);
			return destinationRelatif;
		}
		
		void ComeBack()
		{
			_anim.localPosition.StartAnim(_comeBackConfig,0,GoAway);
		}

		public void StopAnim()
		{
			_anim.localPosition.Stop();
		}
		#endregion
	}
}
