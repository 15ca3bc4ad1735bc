/*
 * Serializable record pairing an in-game manager and its mode with its good-job, game-over, pause
 * and in-game panel objects.
 */
using System;
using UnityEngine;

namespace ixvito
{
    [Serializable]
    public class InGameManagerData
    {
        public InGameManager Manager;
        public EGameMode Mode;
        public GameObject GoodJobPan;
        public GameObject GameOverPan;
        public GameObject PausePan;
        public GameObject InGamePan;
    }
}
