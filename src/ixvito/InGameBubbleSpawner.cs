/*
 * Queues bubble spawn requests and carries them out in one batch. AskForSpawn stores a request.
 * Actualize builds each queued bubble through BubbleLibrary, initializes it and starts its display
 * animation, hands it to the level, and then empties the queue. Only the request that is last when
 * the batch starts goes to the level with last set to true, and a bubble the level refuses is
 * released.
 */
using CustomTools;
using System.Collections.Generic;
using UnityEngine;

namespace ixvito
{
    /// <summary>
    /// Value holding everything Spawn needs: bubble type, initial state, life and grid coordinate.
    /// </summary>
    public struct SpawnRequest
    {
        private EBubbleType _type;
        private EBubbleStateType _state;
        private int _life;
        private Vector2i _coord;
        public SpawnRequest(EBubbleType type, EBubbleStateType state, int life, Vector2i coord)
        {
            _type = type;
            _state = state;
            _life = life;
            _coord = coord;

        }

        public EBubbleType type { get { return _type; } }
        public EBubbleStateType state { get { return _state; } }
        public int life { get { return _life; } }
        public Vector2i coord { get { return _coord; } }
    }

    public class InGameBubbleSpawner : MonoSingleton<InGameBubbleSpawner>
    {
        [SerializeField]
        private GameLevel _level;

        private List<SpawnRequest> _requests = new List<SpawnRequest>();

        public void AskForSpawn(EBubbleType type, EBubbleStateType state, int life, Vector2i coord)
        {
            _requests.Add(new SpawnRequest(type, state, life, coord));
        }


        public void Actualize()
        {
            DoRequest();
            // Clear runs after the loop, so every request handled in this call is dropped before
            // the next frame.
            Clear();
        }

        private void DoRequest()
        {
            // With three requests lastIdx is 2, so only the third passes last = true. With none,
            // the loop does not run. The loop reads Count on each pass, so requests added while
            // spawning are handled in the same batch with last = false.
            int lastIdx = _requests.Count - 1;
            for (int i = 0; i < _requests.Count; i++)
            {
                Spawn(_requests[i], i == lastIdx);
            }
        }

        private void Spawn(SpawnRequest request, bool last)
        {
            bool realTime = GameSpecs.instance.realTime;
            var bubble = BubbleLibrary.instance.ConstructBubble(request.type, realTime);
            bubble.Init(new DBubble(request.coord.x, request.coord.y, request.life, request.type, request.state));
            bubble.InitDisplayAnim();
            bubble.StartDisplayAnim(0f, null, null);
            // The level decides whether the bubble is kept; on refusal the bubble built here is
            // released at once.
            bool success = _level.AddBubbleDuringRuntime(bubble, last);
            if (!success)
                bubble.Release();


        }

        public void Clear()
        {
            _requests.Clear();
        }

    }
}
