// The scenes in build order and their builders: each builds its scene's objects and prefabs in code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        /// <summary>
        /// Game copies this order into Engine.Scenes. Every name here has an entry in builders.
        /// </summary>
        public static readonly string[] BuildOrder =
            { "MainLoad", "FirstTimeLoad", "MainMenu", "WorldSelect", "LevelSelect", "GameScene", "EditorMenu", "LevelEditor" };

        /// <summary>
        /// FirstTimeLoad reuses the MainMenu builder. iOSHapticFeedbackExampleScene builds nothing
        /// and is not in BuildOrder.
        /// </summary>
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
        {
            ["MainLoad"] = MainLoadScene.Build,
            ["FirstTimeLoad"] = MainMenuScene.Build,
            ["MainMenu"] = MainMenuScene.Build,
            ["iOSHapticFeedbackExampleScene"] = () => { },
            ["GameScene"] = GameScene.Build,
            ["EditorMenu"] = EditorScenes.Menu,
            ["LevelEditor"] = EditorScenes.Editor,
            ["WorldSelect"] = WorldSelectScene.Build,
            ["LevelSelect"] = LevelSelectScene.Build,
        };

        /// <summary>
        /// An unknown name throws nothing. It prints an error, and no objects are built.
        /// </summary>
        public static void Build(string name)
        {
            if (builders.TryGetValue(name, out var build)) build();
            else Engine.Print($"error: scene {name} is not built");
        }
    }
}
