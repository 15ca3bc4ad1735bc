/*
 * Builds each round of a find-the-wanted-face game and reads clicks on it. Init turns the level
 * into a character count. Spawns clears the previous round and lays out a grid on the game board.
 * It then picks the wanted skin, shows it on the poster, and places one character with that skin
 * plus decoys on random cells with jitter. On a click, Actualize calls Wanted_Main.NextGame if the
 * wanted character is hit, and costs time through Wanted_Timer if only decoys are hit. Clear
 * releases the poster character and all board characters.
 */
using System.Collections.Generic;
using UnityEngine;
using MyCollection;
using MemoryManagement;

using CustomAnim;
using CustomTools;

namespace ixvito
{
	public class Wanted_CharacterManager : MonoBehaviour
	{
        [SerializeField]
        [Header("game specs")]
        private int _startElementCount;
        /// <summary>
        /// Extra characters added per level.
        /// </summary>
        [SerializeField]
        private int _stepByLevel;
        [SerializeField]
        private int _maxElementCount;

        [SerializeField]
        [Header("Linking")]
        private Wanted_Poster _poster;
        [SerializeField]
        private Wanted_Main _main;
        [SerializeField]
        private Wanted_Timer _timer;

        [Header("Infos")]
        [SerializeField]
        [Range(0,1)]
        private float _characterRatioSize;
        [SerializeField]
        [Range(0,1)]
        private float _offsetRatio;
        /// <summary>
        /// Ratio of grid height to width used when sizing the grid.
        /// </summary>
        [SerializeField]
        private float _gridRatio;

        [SerializeField]
        private List<ESkinName>  _skinNames = new List<ESkinName>();

        /// <summary>
        /// Created once from the current time and reused, so later rounds continue the same
        /// sequence.
        /// </summary>
        private RandomGenerator _random;
        private ESkinName       _wanted;
        /// <summary>
        /// Board characters; after Spawns, index 0 holds the wanted one.
        /// </summary>
        private List<BubbleBlast> _characters = new List<BubbleBlast>();
        private float characterSize
        {
            get
            {
                return _characterRatioSize * MonoSingleton<GameBoard>.instance.cellSize;
            }
        }
        public void Init(int level)
        {
            // With a start of 4, a step of 2 and level 3 this gives 10; a cap of 8 lowers it to 8.
            int t_elementCount = _startElementCount + (_stepByLevel * level);
            if (t_elementCount > _maxElementCount)
            {
                t_elementCount = _maxElementCount;
            }
            Spawns(t_elementCount);
        }
        private void Spawns(int elementCount)
        {
            //clear;
            for (int i = 0; i < _characters.Count; i++)
            {
                _characters[i].Release();
            }
            _characters.Clear();

            //compute grid;;
            int t_w = Mathf.CeilToInt(Mathf.Sqrt(elementCount / _gridRatio));
            // The grid gets about elementCount cells in the chosen proportion. For 8 elements with
            // a ratio of 2, the width is ceil(sqrt(4)) = 2 and the height ceil(2 * 2) = 4, which
            // is 8 cells. For 10 elements the width is ceil(2.24) = 3 and the height 6.
            int t_h = Mathf.CeilToInt(t_w * _gridRatio);
            // The grid is computed before any cell position is read by the constructions below.
            MonoSingleton<GameBoard>.instance.ComputeGrid(t_w, t_h);

            //creating RandomGEnerator;;
            if (_random == null)
            {
                int t_seed = System.DateTime.Now.GetHashCode();
                _random = new RandomGenerator(t_seed);
            }
            // Gives the new grid size to the generator before any NextCase draw.
            _random.InitAvailables(new Vector2i(t_w, t_h));

            //make poster. (informative)
            _poster.SetBackground();
            // The background is set first because GetCharacterSize reads its size; the wanted skin
            // is drawn from the full list.
            _wanted = _skinNames[_random.Next(_skinNames.Count)];
            float t_size = _poster.GetCharacterSize();
            var t_posterBubble = ConstructCharacter(t_size, _wanted);
            _poster.SetCharacter(t_posterBubble);


            // The wanted character is placed before any decoy.
            Vector2i t_wantedCoord = _random.NextCase();
            var t_wanted = ConstructCharacterOnGrid(t_wantedCoord, _wanted);
            _characters.Add(t_wanted);

            // One slot is already used by the wanted character.
            elementCount--;
            for (int i = 0; i < elementCount; i++) 
            {
                // Drawing from one fewer name and stepping past the wanted entry keeps decoys off
                // the wanted skin when the names are unique; with four names and the wanted one at
                // index 1, a draw of 1 becomes 2.
                int t_rand = _random.Next(_skinNames.Count - 1);
                if (_skinNames[t_rand] == _wanted)
                {
                    t_rand++;
                }
                ESkinName t_nextSkin = _skinNames[t_rand];
                Vector2i t_coord = _random.NextCase();
                var t_character = ConstructCharacterOnGrid(t_coord, t_nextSkin);
                _characters.Add(t_character);
            }
        }
        public void Actualize()
        {
            // Only the frame of the press counts, so holding the button selects once.
            if (Input.GetMouseButtonDown(0))
            {
                HandleSelection();
            }
        }

        private void HandleSelection()
        {
            Vector2 t_mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            float t_min = float.MaxValue;
            int t_index = -1;
            for (int i = 0; i < _characters.Count ; i++)
            {
                float t_distance = new float();
                if (Collide(_characters[i], t_mousePos, out t_distance))
                {
                    // A hit on the wanted character ends the round at once, even if a decoy also
                    // lies under the cursor.
                    if (_characters[i].skin == _wanted)
                    {
                        _main.NextGame();
                        return;
                    }
                    else
                    {
                        if (t_distance < t_min)
                        {
                            t_min = t_distance;
                            t_index = i;
                        }
                    }
                }
            }
            // The penalty is applied once per click when at least one decoy was hit and the wanted
            // one was not.
            if (t_index != -1)
            {
                _timer.OnPenality();
            }
        }

        private bool Collide(BubbleBlast blast, Vector2 point, out float distance)
        {
            distance = Vector2.Distance(point, blast.transform.position);
            // The hit radius is half the on-grid character size, not the poster size.
            return distance < characterSize / 2;
        }

        public void Clear()
        {
            _poster.Clear();
            for (int i = 0; i < _characters.Count; i++)
            {
                _characters[i].Release();
            }
            _characters.Clear();
        }

        private BubbleBlast ConstructCharacterOnGrid(Vector2i coord, ESkinName skin)
        {
            float t_size = characterSize;
            BubbleBlast t_blast = ConstructCharacter(t_size, skin);
            t_blast.StartAnims();
            Vector2 t_cellPos = MonoSingleton<GameBoard>.instance.GetCellPosition(coord.x, coord.y);
            float t_distX = (float)(((_random.NextDouble() * 2) - 1) * _offsetRatio);
            t_distX *= MonoSingleton<GameBoard>.instance.cellSize;
            t_cellPos.x += t_distX;

            float t_distY = (float)(((_random.NextDouble() * 2) - 1) * _offsetRatio);
            t_distY *= MonoSingleton<GameBoard>.instance.cellSize;
            t_cellPos.y += t_distY;

            // Board characters are parented to this manager's parent, not to the manager itself.
            t_blast.transform.parent = transform.parent;
            t_blast.transform.position = t_cellPos;
            return t_blast;

        }

        private BubbleBlast ConstructCharacter(float fsize, ESkinName skin)
        {
            // Takes a live blast bubble from the shared library and sets its skin and square size;
            // callers set its position and parent.
            BubbleBlast t_blast = (BubbleBlast)MonoSingleton<BubbleLibrary>.instance.GetAliveBubble(EBubbleType.Blast);
            t_blast.CustomInit(skin, Vector2.one * fsize);

            Color t_blastColor = MonoSingleton<BubbleLibrary>.instance.GetBubbleColor(EBubbleType.Blast, 1);
            return t_blast;
        }
	}
}
