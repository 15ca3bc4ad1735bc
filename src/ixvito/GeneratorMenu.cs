/*
 * Reads a level count, pack name and world index typed into three UI text fields, and passes them
 * with the chosen world asset to the creation manager to start batch generation of a pack.
 */
using System.Collections.Generic;
using CustomTools;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    public class GeneratorMenu : MonoBehaviour
    {
        [SerializeField, Header("Ui Linking")]
        private Text _levelCountInput;
        [SerializeField]
        private Text _packNameInput;
        [SerializeField]
        private Text _worldIndexInput;


        [SerializeField, Header("Component linking")]
        private CreationManager _creationManager;

        [SerializeField, Header("Worlds")]
        private List<WorldEntry> _worldEntries = new List<WorldEntry>();

        /// <summary>
        /// int.Parse throws on empty or non-numeric text, and an index outside _worldEntries throws
        /// before generation starts.
        /// </summary>
        public void StartGeneration()
        {
            int levelCount = int.Parse(_levelCountInput.text);
            string packName = _packNameInput.text;
            int worldIndex = int.Parse(_worldIndexInput.text);

            _creationManager.StartGenerationFromMenu(levelCount, packName, _worldEntries[worldIndex]);
        }
    }
}
