/*
 * Builds the versus screen under the main canvas. Setup stores the match entries and the follow-on
 * scenes. Load starts LoadScenes, keeping its result in MULTI_LOAD, then builds one root object
 * with named panels. Each panel can slide and fade, and the two tracks get name and rank texts.
 * Unload destroys the root.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class VersusScene
  {
    private MatchEntry[] matchEntries;
    private GameObject versusUI;

    private ScenePanel logoImage;
    private ScenePanel titleBackground;
    private ScenePanel backgroundImage;
    private ScenePanel backgroundTexture;
    private ScenePanel trackBackground1;
    private ScenePanel trackBackground2;

    private ScenePanel leftShade;
    private ScenePanel rightShade;
    private ScenePanel border1;
    private ScenePanel border2;
    private ScenePanel border3;
    private ScenePanel border4;
    private ScenePanel border5;
    private ScenePanel border6;
    private ScenePanel border7;
    private ScenePanel border8;
    private ScenePanel border9;

    /// <summary>
    /// The two sides of the match and the scenes that take over once their bundles are loaded,
    /// the first gameplay, replay or demo scene among them hosting the match.
    /// </summary>
    public VersusScene Setup(MatchEntry[] entries, params GameScene[] scenes)
    {
      this.matchEntries = entries;
      this.scenesToAdd = scenes;
      return this;
    }

    /// <summary>
    /// Builds the versus screen: each side's track shows its name and the player's rank.
    /// </summary>
    public override void Load()
    {
      this.loadingMan = this.GameSceneManager.Loading;
      this.MULTI_LOAD = this.LoadScenes();

      this.versusUI = new GameObject("VersusUI");
      // The root gets a RectTransform so it is placed in canvas space like the UI children hung
      // under it.
      this.versusUI.AddComponent<RectTransform>();
      this.versusUI.transform.SetParent(this.GameSceneManager.MainCanvas.transform, false);

      this.backgroundImage = this.Panel("Background");
      this.backgroundTexture = this.Panel("BackgroundTexture");
      this.titleBackground = this.Panel("TitleBackground");
      this.logoImage = this.Panel("Logo");
      this.trackBackground1 = this.Panel("Track1");
      this.trackBackground2 = this.Panel("Track2");
      this.leftShade = this.Panel("LeftShade");
      this.rightShade = this.Panel("RightShade");
      this.border1 = this.Panel("Border1");
      this.border2 = this.Panel("Border2");
      this.border3 = this.Panel("Border3");
      this.border4 = this.Panel("Border4");
      this.border5 = this.Panel("Border5");
      this.border6 = this.Panel("Border6");
      this.border7 = this.Panel("Border7");
      this.border8 = this.Panel("Border8");
      this.border9 = this.Panel("Border9");
      this.AddText(this.logoImage.transform, "Title", "VS");

      // Entry i is shown on track i: entry 0 on Track1, entry 1 on Track2.
      ScenePanel[] tracks = { this.trackBackground1, this.trackBackground2 };
      this.rankDisplays = new RankDisplay[this.matchEntries.Length];
      for (int i = 0; i < this.matchEntries.Length; i++)
      {
        this.AddText(tracks[i].transform, "Name", this.matchEntries[i].GetInfo().GetName());
        // The rank text starts empty. Show fills it at once through RankDisplay.Refresh.
        this.rankDisplays[i] = this.AddText(tracks[i].transform, "Rank", string.Empty).gameObject.AddComponent<RankDisplay>();
        // The rank comes from the session by player index, not from the match entry.
        int rank = GameSession.GetInstance().GetRank(i);
        // With the same from and to and a zero delay, the text reads the rank from the start and
        // never changes. For example, rank 5 shows "Rank 5" whatever UpdateDisplay does later.
        this.rankDisplays[i].Show(rank, rank, 0f);
      }
    }

    public override void Unload()
    {
      // Every panel and text is a child of the root, so this removes them all. The panel fields
      // still hold references to the destroyed objects.
      GameObject.Destroy(this.versusUI);
    }

    private ScenePanel Panel(string name)
    {
      GameObject panel = new GameObject(name);
      panel.transform.SetParent(this.versusUI.transform, false);
      // The CanvasGroup must exist before ScenePanel.SetAlpha reads it. ScenePanel's Awake records
      // the local position when it is added, so slide offsets are measured from the panel's origin
      // under the root.
      panel.AddComponent<CanvasGroup>();
      return panel.AddComponent<ScenePanel>();
    }

    private Text AddText(Transform parent, string name, string content)
    {
      // Each text is a new object under the given parent, so repeated names such as "Name" and
      // "Rank" on both tracks do not clash.
      Text text = new GameObject(name).AddComponent<Text>();
      text.transform.SetParent(parent, false);
      text.text = content;
      return text;
    }
  }
}
