/*
 * Pooled spike that oscillates on its local x channel. Init copies the given config into the
 * spike's own AnimConfig and scales the start and target values by the spike's height. StartAnim
 * replays the animation by passing itself as the end callback.
 */
using UnityEngine;
using CustomTools;
using CustomAnim;
using MemoryManagement;

namespace ixvito
{
	public class SpikeAnim : UnityPoolObject
	{
		#region fields
		
		[SerializeField] private AnimComponent2D 	_anim;
		[SerializeField] private MyRenderer 		_renderer;
		private AnimConfig _instance = null;
		
		#endregion
		
		#region public

		public void Init(Vector2 size, AnimConfig config)
		{
			// The AnimConfig is taken once and reused across later Init calls.
			if (_instance == null)
			{
				_instance = AnimationManager.instance.GetAnimConfig();
			}
			_instance.Copy(config, true);
			_renderer.Size = size;
			float maxY = _renderer.Size.y;
			for (int i = 0; i < config.start.Length; i++)
			{
                // The scaling reads the original config, not the copy, so repeated Init calls do
                // not compound it. For example, a height of 0.5 turns a start of 2 into 1.
                _instance.start[i] = config.start[i] * maxY;
                _instance.target[i] = config.target[i] * maxY;
			}
		}

		public void StartAnim()
		{
			_anim.localPosition.x.StartAnimAt(_instance, 0, StartAnim);
		}

		public void Stop()
		{
			_anim.localPosition.x.Stop();
		}

		#endregion
	}
}
