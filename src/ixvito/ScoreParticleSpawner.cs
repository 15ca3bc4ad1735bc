/*
 * Listens to ScoreManager's score blasts from Start and spawns a score particle for each, also
 * offering SpawnScore for direct calls.
 */
using CustomTools;
using CustomAnim;
using UnityEngine;

namespace ixvito
{
	public class ScoreParticleSpawner : MonoBehaviour
	{
		[SerializeField]
		private float _offsetRatio;
		[SerializeField]
		private AnimConfig _yMoveConfig;
		[SerializeField]
		private AnimConfig _yQuickMoveConfig;
		private Callback<int, Vector2> _onScoreBlast;
		[SerializeField]
		[MinMax(-180, 180)]
		private Vector2 _minMaxAngle = new Vector2(-30, 30);
		
		private void Start()
		{
			Init();
		}

		private void Init()
		{
			_onScoreBlast = new Callback<int, Vector2>(OnScoreBlast);
			MonoSingleton<ScoreManager>.instance.onScoreBlast.Add(_onScoreBlast);
		}

		/// <summary>
		/// Start and target lie on one line from position, tilted by angle from straight up: with
		/// cellSize 100, _offsetRatio 0.5 and conf.target[0] 1, the label appears 50 units out and
		/// travels to 150. The particle is rotated by the same angle so it leans along that path,
		/// and quick picks both the QuickScore pool and its own config.
		/// </summary>
		public void SpawnScore(int scoreValue, Vector2 position, bool randomDirection = true, bool quick = false, string prefix = "")
		{
			EUiParticle pType = quick ? EUiParticle.QuickScore : EUiParticle.Score;
			ScoreParticle scoreParticle = (ScoreParticle)MonoSingleton<UiParticleManager>.instance.GetParticle(pType);
			AnimConfig conf = pType == EUiParticle.QuickScore ? _yQuickMoveConfig : _yMoveConfig;

			float angle = randomDirection ? GetRandomAngle() : 0f;
			float blastSize = _offsetRatio * MonoSingleton<GameBoard>.instance.cellSize;
			float height = conf.target[0] * MonoSingleton<GameBoard>.instance.cellSize;
			Vector2 start = MathHelper.ProjectPoint(position, 90f + angle, blastSize);
			Vector2 target = MathHelper.ProjectPoint(position, 90f + angle, blastSize + height);
			
			scoreParticle.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
			scoreParticle.StartAnim(scoreValue, prefix, start, target, conf);
		}

		private void OnScoreBlast(int addScore, Vector2 position)
		{
			SpawnScore(addScore, position);
		}

		private float GetRandomAngle()
		{
			return Random.Range(_minMaxAngle.x, _minMaxAngle.y);
		}
	}
}
