/*
 * Contracts for per-frame animations that advance by elapsed time and are removed once flagged,
 * and for their pause and completion state.
 */
namespace CustomAnim
{
	public interface IAnim
	{
        bool toRemove { get; }
		void Actualize(float dt);
		void OnRemove();
	}

	public interface IAnimState
	{
        bool isPaused { get; }
        bool isFinished { get; }
		bool setAtEnd { get; }
		bool doOnEnd { get; }
		void OnFinish();
	}
}
