/*
 * The level tools' scene (the Unity editor's tools scene): the in-game world that the core area
 * builds, in instant time, with the solver, the level creator and its logger, and the one tool named,
 * its inspector values set as its maker set them. It is left inactive under its root until the host's
 * play activates it. The tools read the packs under Resources of Application.dataPath and write to its
 * Resources/Pack and Resources/DebugFolder, which are made here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace ixvito
{
    public static partial class GameScene
    {
        public static void LoadTools(string tool)
        {
            _root = new GameObject("Tools");
            _root.SetActive(false);
            foreach (string folder in new[] { "Pack", "DebugFolder" })
                Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources", folder));

            Transform core = Make("Core", null).transform;
            GameLevel level = BuildWorld(core);
            Set(Get<GameSpecs>(), "_realTime", false);
            Set(Add<SolutionFinder>("SolutionFinder", core), "_level", level);
            Add<Solver>("Solver", core);
            Set(Add<LevelCreator>("LevelCreator", core), "_boardRatio", new Vector2(0.5f, 2f));
            GenerationLogger logger = Add<GenerationLogger>("GenerationLogger", core);
            Set(logger, "_colorByFormat", new List<Color> { Color.white, Color.yellow, Color.red });
            Set(logger, "_output", Add<Text>("GenerationLog", logger.transform));
            Set(logger, "_lines", 10);

            switch (tool)
            {
                case "generator":
                    CreationManager creation = Add<CreationManager>("CreationManager", null);
                    Set(creation, "_level", level);
                    Set(creation, "_constructPack", true);
                    Set(creation, "_version", 7);
                    GeneratorMenu menu = Add<GeneratorMenu>("GeneratorMenu", null);
                    foreach (string input in new[] { "LevelCount", "PackName", "WorldIndex" })
                        Set(menu, "_" + char.ToLowerInvariant(input[0]) + input.Substring(1) + "Input", Add<Text>(input + "Input", menu.transform));
                    Set(menu, "_creationManager", creation);
                    Set(menu, "_worldEntries", new List<WorldEntry> { ArcadeWorld() });
                    Add<Button>("GenerateButton", menu.transform).onClick.AddListener(menu.StartGeneration);
                    break;
                case "autoplay":
                    CreationGameManager manager = Add<CreationGameManager>("CreationGameManager", null);
                    Set(manager, "_level", level);
                    Set(manager, "_doSolution", true);
                    Set(manager, "_autoSolution", true);
                    AutoGame auto = Add<AutoGame>("AutoGame", null);
                    Set(auto, "_gameManager", manager);
                    Set(auto, "_startLevel", 0);
                    break;
                case "corrector":
                    Set(Add<Corrector>("Corrector", null), "_level", level);
                    break;
                case "filter":
                    Add<FilterPacks>("FilterPacks", null);
                    break;
                case "tutorials":
                    // One entry per pack in Resources/Tutorials, named after the bubble type it introduces (Wall_v6).
                    AddTutorialToPacks tutorials = Add<AddTutorialToPacks>("AddTutorialToPacks", null);
                    IList entries = (IList)Read(tutorials, "_tutorialPacks");
                    foreach (TextAsset pack in Resources.LoadAll<TextAsset>("Tutorials"))
                    {
                        object entry = Activator.CreateInstance(typeof(AddTutorialToPacks).GetNestedType("TutorialPacks", BindingFlags.NonPublic), true);
                        Set(entry, "BubbleToIntroduce", Enum.Parse(typeof(EBubbleType), pack.name.Substring(0, pack.name.LastIndexOf("_v"))));
                        Set(entry, "Pack", pack);
                        entries.Add(entry);
                    }
                    break;
                case "tutorial-editor":
                    TutorialCreation editor = Add<TutorialCreation>("TutorialCreation", null);
                    Set(editor, "_gameLevel", level);
                    Set(editor, "_pack", new DPack());
                    Set(editor, "_dataLevel", new DLevel { Width = 3, Height = 3 });
                    Set(editor, "_creationMode", true);
                    Set(editor, "_run", true);
                    Set(editor, "_saveAtTheEnd", true);
                    break;
                default:
                    throw new ArgumentException("no level tool named " + tool + " (generator, autoplay, corrector, filter, tutorials, tutorial-editor)");
            }
        }
    }
}
