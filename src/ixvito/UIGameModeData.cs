/*
 * Serializable entry mapping a mode to the OnSelection event that GameModeSelector runs.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

namespace ixvito
{
    [Serializable]
    public class UIGameModeData
    {
        public EGameMode Mode;
        public string Title;
        public UnityEvent OnSelection;

    }
}
