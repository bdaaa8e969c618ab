/*
 * Lists replay files and handles leaving. Load fills a scroll window's content with one button per
 * ".json" file in rootPath, and each button hands the folder and file name to SelectReplay.
 * HandleInput watches button 3 for either player and system button 10, and calls ReturnToMenu on
 * any of them.
 */
using System;
using System.IO;
using TBGFV_UNITY.Mono.Serialized.InputWrapper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public partial class ReplaySelectScene
    {
        /// <summary>
        /// A window with a button per replay file in the folder, in name order, the first one
        /// selected; pressing one plays that replay.
        /// </summary>
        public override void Load()
        {
            window = GameSceneManager.Loading.ClonePrefab(null, "ScrollWindowUI").GetComponent<ScrollWindowController>();
            window.transform.SetParent(GameSceneManager.MainCanvas.transform, false);
            // A missing folder gives an empty array instead of a Directory exception, so the
            // window opens with no buttons and nothing selected.
            string[] files = Directory.Exists(rootPath) ? Directory.GetFiles(rootPath, "*.json") : new string[0];
            // An ordinal sort compares character codes, so "B.json" comes before "a.json" on every
            // machine.
            Array.Sort(files, StringComparer.Ordinal);
            for (int i = 0; i < files.Length; i++)
            {
                string replayName = Path.GetFileName(files[i]);
                BButton button = new GameObject(replayName).AddComponent<BButton>();
                button.transform.SetParent(window.GetContent(), false);
                // Buttons stack 100 units apart going down: the third file (i = 2) sits at y =
                // -200.
                button.transform.localPosition = new Vector3(0f, -100f * i, 0f);
                Text label = new GameObject("Text").AddComponent<Text>();
                label.transform.SetParent(button.transform, false);
                label.text = replayName;
                // replayName is a per-iteration local, so each listener keeps its own file name.
                button.onClick.AddListener(() => SelectReplay(rootPath, replayName));
                if (i == 0)
                {
                    EventSystem.current.SetSelectedGameObject(button.gameObject);
                }
            }
        }

        /// <summary>
        /// Back returns to the main menu.
        /// </summary>
        public override void HandleInput()
        {
            if (InputManager.CheckButtonDown(3, PlayerNum.One)
                || InputManager.CheckButtonDown(3, PlayerNum.Two)
                || InputManager.IsSystemButtonDown(10))
            {
                ReturnToMenu();
            }
        }
    }
}
