/*
 * Boots a game scene without menus. It loads every pack, prepares the bubble and bubble-state
 * libraries and computes the game window. It then starts the creation manager at the pack and
 * level set in the Inspector and advances it every frame.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
    public class AutoGame : MonoBehaviour
    {
        [SerializeField] private CreationGameManager _gameManager;

        [SerializeField] private int _startPack = 1;
        [SerializeField] private int _startLevel = 1;

        private void Start()
        {
            MonoSingleton<Loader>.instance.LoadAllPacks();

            MonoSingleton<BubbleLibrary>.instance.Init();
            MonoSingleton<BubbleLibrary>.instance.Load(EBubbleType.Blast);

            MonoSingleton<BubbleStateLibrary>.instance.Init();
            MonoSingleton<BubbleStateLibrary>.instance.Load(EBubbleStateType.None);

            MonoSingleton<GameBoard>.instance.ComputeGameWindow();

            _gameManager.Init(_startPack, _startLevel);

        }

        private void Update()
        {
            _gameManager.Actualize();
        }

    }

}
