/*
 * Drops obstacles down the middle between the two ladders at random intervals and moves them with
 * the game's difficulty. Objects are pooled: _activeObjects holds live ones in spawn order, and
 * _disableObjects stacks hidden ones for reuse. The player calls Init, then Actualize every frame,
 * then Collide to test the bubble. Clear hides every live object but keeps it for later spawns.
 */
using UnityEngine;
using System.Collections;
using CustomTools;
using System.Collections.Generic;

namespace ixvito
{
    public class Ladder_FallingManager : MonoBehaviour
    {
        /// <summary>
        /// Obstacle size as a fraction of the game window width.
        /// </summary>
        [Range(0f, 1f)]
        [SerializeField]
        [Header("Infos")]
        float _objectRatio;
        /// <summary>
        /// Min (x) and max (y) seconds between spawns.
        /// </summary>
        [SerializeField]
        [MinMax(0f, 5f)]
        Vector2 _timeBetweenObjects;
        [SerializeField]
        RefAudioClip _fallingSound;



        [Header("Linking")]
        [SerializeField]
        Ladder _left;
        [SerializeField]
        Ladder _right;

        [SerializeField]
        Ladder_FallingObject _model;



        /// <summary>
        /// Countdown in seconds to the next spawn.
        /// </summary>
        float _nextObjectIn;
        List<Ladder_FallingObject> _activeObjects = new List<Ladder_FallingObject>();
        Stack<Ladder_FallingObject> _disableObjects = new Stack<Ladder_FallingObject>();


        public void Init()
        {
            Clear();
            FindNextObjectIn();
        }

        void FindNextObjectIn()
        {
            _nextObjectIn = Random.Range(_timeBetweenObjects.x, _timeBetweenObjects.y);
        }

        public void Clear()
        {
            while (_activeObjects.Count > 0)
            {
                DisableLastObj();
            }
        }

        /// <summary>
        /// Despite its name, this removes index 0, the oldest spawned object, then hides it and
        /// pushes it onto the reuse stack.
        /// </summary>
        void DisableLastObj()
        {
            var obj = _activeObjects[0];
            _activeObjects.RemoveAt(0);
            obj.gameObject.SetActive(false);
            _disableObjects.Push(obj);
        }

        /// <summary>
        /// Reuses a hidden object if the stack has one, or else creates a new one. Either way it is
        /// shown and appended, so the list stays in spawn order.
        /// </summary>
        Ladder_FallingObject ActiveLastObj()
        {
            Ladder_FallingObject obj;
            if(_disableObjects.Count == 0)
            {
                obj = Instantiate();
            }
            else
            {
                obj = _disableObjects.Pop();
            }

            obj.gameObject.SetActive(true);
            _activeObjects.Add(obj);
            return obj;
        }

        /// <summary>
        /// Counts down the spawn timer and spawns when it reaches zero; the timer is reset inside
        /// Spawn. The speed factor is scaled by window width over 10, so a 20-unit-wide window
        /// doubles it.
        /// </summary>
        public void Actualize(float dt, float difficulty)
        {
            _nextObjectIn -= dt;
            if(_nextObjectIn <= 0f)
            {
                Spawn();
            }

            difficulty *= MonoSingleton<GameBoard>.instance.gameWindow.size.x / 10f;

            for (int i = 0; i < _activeObjects.Count;i++)
            {
                _activeObjects[i].Actualize(dt, difficulty);
            }

            // Only the oldest object is tested against the bottom of the window. Objects spawn at
            // the same height and share one speed, so it leaves first. At most one object is
            // recycled per frame.
            if (_activeObjects.Count > 0)
            {
                if (_activeObjects[0].yMax < MonoSingleton<GameBoard>.instance.gameWindow.yMin)
                {
                    DisableLastObj();
                }
            }
        }

        /// <summary>
        /// Returns true on the first live object that overlaps the circle, and false when the list
        /// is empty.
        /// </summary>
        public bool Collide(Vector2 playerPos, float playerRadius)
        {
            for (int i = 0; i < _activeObjects.Count; i++)
            {
                if (_activeObjects[i].Collide(playerPos, playerRadius))
                {
                    return true;
                }
            }
            return false;
        }



        void Spawn()
        {
            FindNextObjectIn();
            bool left = Random.value > 0.5f;
            // The spawn x is the midpoint between the two ladders, and the spawn y is the top edge
            // of the window.
            float xPos = (_left.transform.position.x + _right.transform.position.x) / 2f;

            float yPos = MonoSingleton<GameBoard>.instance.gameWindow.yMax;

            // The obstacle is square, its side the window width times _objectRatio. For example,
            // 10 × 0.2 gives 2.
            float width = MonoSingleton<GameBoard>.instance.gameWindow.size.x * _objectRatio;
            var obj = ActiveLastObj();
            obj.Init(Vector2.one * width);
            obj.transform.position = new Vector3(xPos, yPos, obj.transform.position.z);

            SoundEventManager.I.PlayLocked(_fallingSound);
        }

        /// <summary>
        /// Makes a new instance from the model under this transform and leaves it inactive;
        /// ActiveLastObj activates it.
        /// </summary>
        Ladder_FallingObject Instantiate()
        {
            Ladder_FallingObject obj = Object.Instantiate(_model);
            obj.transform.parent = transform;
            obj.gameObject.SetActive(false);
            return obj;
        }
    }
}
