/*
 * A loading scene that prepares a versus match before handing the screen over to the loaded match
 * scenes. Once it has been Active for half a second, MyUpdate starts the MULTI_LOAD coroutine,
 * which keeps only the asset bundles named after each match entry, loads them one after another,
 * moves the shared UI parents under the gameplay, replay or demo scene and sets up versus mode.
 * When loading has finished and ReadyToProceed is true, MyUpdate exits every current scene and
 * adds scenesToAdd to the manager, once only. OnExit undoes whatever that handover did not reach.
 * MULTI_LOAD, scenesToAdd, matchEntries and loadingMan must be assigned before the scene becomes
 * Active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using AnimationEngine;
using Audio;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class VersusScene : GameScene
  {
    //Minimum Scene Transition Time
    private const float BS_TRANS_MIN = 0.35f;

    //Whether or not Versus Mode Can be Started
    public bool ReadyToProceed = false;

    //Bool Declarations
    private bool loadStarted = false;
    /// <summary>
    /// Set only at the very end of LoadScenes; it gates the handover and tells OnExit whether the
    /// coroutine still has to be stopped.
    /// </summary>
    private bool finishedLoading = false;
    /// <summary>
    /// Set as the first step of the handover, so the handover runs at most once, and OnExit uses it
    /// to know whether scenesToAdd were given to the manager.
    /// </summary>
    private bool scenesAdded = false;

    //Action/Coroutine Storage Declare Vars
    private Action evCallback;
    /// <summary>
    /// Kept as a field so OnExit can stop the same coroutine instance that MyUpdate started.
    /// </summary>
    private IEnumerator MULTI_LOAD;

    //Scene Declare Vars
    private GameScene[] scenesToAdd;

    //Loading Manager
    private LoadingManager loadingMan;

    //Time Waited While Active Before Loading Starts
    private float loadSceneDelta = 0f;

    //Called When Exiting Scene During Or After Match Setup
    private bool disconnectAfter = false;

    //Rank Displays
    private RankDisplay[] rankDisplays;

    public VersusScene()
    {
    }

    /// <summary>
    /// Cleanup depends on how far the scene got: after a handover only the HUD and shared parents
    /// are touched; before it, the preloaded scenes are destroyed and, if loading was still
    /// running, it is stopped and its bundles released.
    /// </summary>
    public override void OnExit()
    {
      UnityEngine.Debug.Log("Versus Scene Exiting, Finished Load?: " + this.finishedLoading);

      //Closing This Scene, Should Set Active Back To False
      this.GameSceneManager.SetActive(false);

      if (HudPanel.GetInstance().IsVisible())
      {
        HudPanel.GetInstance().Hide();
      }

      //Scene Wasn't Properly Initialized, Need To Erase Leftover Garbage
      if (!this.scenesAdded)
      {
        UnityEngine.Debug.Log("Scenes Not Added! Must Cleanup");

        if (!this.finishedLoading)
        {
          UnityEngine.Debug.LogWarning("!!!!!WTF STOPPING COROUTINE!!!!!!!");

          // Unlike LoadScenes, no bundle is marked in use between the mark and the unload call
          // that follow.
          this.StopCoroutine(this.MULTI_LOAD);
          this.GameSceneManager.Loading.MarkBundlesForUnload();
          this.GameSceneManager.Loading.UnloadUnusedBundles();
          this.loadingMan.ReleaseUnusedMemory();       //Just To Make Sure
        }

        //Destroy GameObjs
        for (int i = 0; i < this.scenesToAdd.Length; i++)
        {
          // These scenes were never passed to AddScene, so they are destroyed here.
          GameObject.Destroy(this.scenesToAdd[i].gameObject);
        }
      }


      //Set Parents Back To Null
      UiHelpers.InactiveParent.transform.parent = null;
      // LoadScenes attached both parents under the game scene; detaching them lets them outlive
      // that scene's GameObject.
      UiHelpers.ActiveParent.transform.parent = null;
    }

    public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);

      this.UpdateRenderPositions();

      // The delay counts only frames spent Active before loading starts; at 60 fps it reaches 0.5
      // after about 30 frames, and the coroutine starts on the next frame.
      if (this.GetState() == SceneState.Active && !this.loadStarted)
      {
        if (this.loadSceneDelta >= 0.5f)
        {
          this.loadStarted = true;
          this.StartCoroutine(this.MULTI_LOAD);
        }
        else
        {
          this.loadSceneDelta += UnityEngine.Time.deltaTime;
        }
      }

      //Will Perform Hand Over Here
      if (this.finishedLoading && this.ReadyToProceed && !this.scenesAdded)
      {
        this.scenesAdded = true;

        // The scene list is read before any AddScene call, so only the scenes present before the
        // handover, this one among them, are exited.
        GameScene[] scenes = this.GameSceneManager.GetScenes();

        //Remove All Current Scenes
        for (int i = 0; i < scenes.Length; i++)
        {
          scenes[i].ExitScene();
        }

        //Add Loaded Scenes
        for (int i = 0; i < this.scenesToAdd.Length; i++)
        {
          GameScene ptrScene = this.scenesToAdd[i];
          this.GameSceneManager.AddScene(ptrScene);
        }

        //Authorize Disconnection Packet If Called
        if (this.disconnectAfter)
        {
          UnityEngine.Debug.Log("Versus Scene Handing Over Disconnect Packet Header To SpaeraGame");

          // The disconnect is passed on only after the loaded scenes have been added.
          GameSession.GetInstance().GetConnectionManager().SetDisconnect();
        }
      }
    }

    //Update Render Positions
    private void UpdateRenderPositions()
    {
      // Pieces slide in opposite directions with the transition: at a transition position of 0.5,
      // logo, title and first track sit at x = -750 while the background, texture and second track
      // sit at x = 750; at 0 all sit at x = 0.
      float offsetX = -1500f * this.GetTransitionPosition();
      float offsetInverse = -offsetX;

      //Overall BG Images
      this.logoImage.SetPosition(new Vector2(offsetX, 0f), false);
      this.titleBackground.SetPosition(new Vector2(offsetX, 0f), false);
      this.backgroundImage.SetPosition(new Vector2(offsetInverse, 0f), false);
      this.backgroundTexture.SetPosition(new Vector2(offsetInverse, 0f), false);

      this.logoImage.SetAlpha(this.GetTransitionAlpha());
      this.titleBackground.SetAlpha(this.GetTransitionAlpha());
      this.backgroundImage.SetAlpha(this.GetTransitionAlpha());
      this.backgroundTexture.SetAlpha(this.GetTransitionAlpha());

      //Tracks
      this.trackBackground1.SetPosition(new Vector2(offsetX, 0f), false);
      this.trackBackground2.SetPosition(new Vector2(offsetInverse, 0f), false);

      this.trackBackground1.SetAlpha(this.GetTransitionAlpha());
      this.trackBackground2.SetAlpha(this.GetTransitionAlpha());

      //Shades
      this.leftShade.SetAlpha(this.GetTransitionAlpha() * 0.75f);
      // The shades fade with the transition but never go above 75% opacity.
      this.rightShade.SetAlpha(this.GetTransitionAlpha() * 0.75f);

      //Boarder
      this.border1.SetAlpha(this.GetTransitionAlpha());
      this.border2.SetAlpha(this.GetTransitionAlpha());
      this.border3.SetAlpha(this.GetTransitionAlpha());
      this.border4.SetAlpha(this.GetTransitionAlpha());
      this.border5.SetAlpha(this.GetTransitionAlpha());
      this.border6.SetAlpha(this.GetTransitionAlpha());
      this.border7.SetAlpha(this.GetTransitionAlpha());
      this.border8.SetAlpha(this.GetTransitionAlpha());
      this.border9.SetAlpha(this.GetTransitionAlpha());
    }

    //Coroutine To Load All Scenes And Send Them To Screen Manager
    private IEnumerator LoadScenes()
    {
      //Grab Parenting Objects Of Game Objects To Have Their Parents Cleared To Prevent Objects From Being Destroyed
      Transform inActiveTransform = UiHelpers.InactiveParent.transform;
      Transform activeTransform = UiHelpers.ActiveParent.transform;

      //Set As Active For Use
      this.GameSceneManager.SetActive(true);

      UnityEngine.Debug.LogWarning("Previously Used GameObjects\n\tInActiveParent Children: " + inActiveTransform.childCount + "\n\tActiveParent Children: " 
        + activeTransform.childCount + "\n\tTotal GameObjects: " + (activeTransform.childCount + inActiveTransform.childCount));

      activeTransform.gameObject.SetActive(true);

      //Wait For End Of Frame
      yield return UiHelpers.EndOfFrameWait;

      UnityEngine.Debug.LogWarning("After Cleanup Of GameObjects\n\tInActiveParent Children: " + inActiveTransform.childCount + "\n\tActiveParent Children: "
        + activeTransform.childCount + "\n\tTotal GameObjects: " + (activeTransform.childCount + inActiveTransform.childCount));

      //Keep Bundles Needed By The Match, Unload The Rest
      this.loadingMan.MarkBundlesForUnload();
      // Bundle names are the lower-cased entry name plus "-bundle", so an entry named "Foo" keeps
      // "foo-bundle". These are marked in use before the unload so that only bundles for other
      // entries are dropped.
      for (int i = 0; i < this.matchEntries.Length; i++)
      {
        string entryName = this.matchEntries[i].GetInfo().GetName().ToLower();
        this.loadingMan.MarkBundleInUse(entryName + "-bundle");
      }
      this.loadingMan.UnloadUnusedBundles();

      //Load Needed Bundles
      List<IEnumerator> bundleLoaders = new List<IEnumerator>();
      for (int i = 0; i < this.matchEntries.Length; i++)
      {
        string bundleName = this.matchEntries[i].GetInfo().GetName();
        bundleName = bundleName.ToLower() + "-bundle";
        bundleLoaders.Add(this.loadingMan.LoadBundleAsync(bundleName, false));
      }

      // Loaders run one after another, not side by side; each inner Current is yielded so Unity
      // waits on whatever that loader waits on.
      for (int bundleIndex = 0; bundleIndex < bundleLoaders.Count; bundleIndex++)
      {
        IEnumerator currentLoader = bundleLoaders[bundleIndex];
        while (currentLoader.MoveNext())
        {
          yield return currentLoader.Current;
        }
      }

      //Find The Scene That Hosts The Game
      GameScene gameScene = null;
      for (int i = 0; i < this.scenesToAdd.Length; i++)
      {
        GameScene ptrScene = this.scenesToAdd[i];
        if (ptrScene is GameplayScene || ptrScene is ReplayScene || ptrScene is DemoGameplayScene)
        {
          gameScene = ptrScene;
          break;
        }
      }

      // Only scenes of these three types can host the shared parents; if none is present the
      // coroutine ends here with an exception and finishedLoading stays false.
      if (gameScene == null)
      {
        throw new Exception("Wtf No Game Scene Found");
      }

      inActiveTransform.SetParent(gameScene.transform);
      activeTransform.SetParent(gameScene.transform);

      yield return UiHelpers.EndOfFrameWait;

      // The frame wait above lets the reparenting settle before the effect root and versus mode
      // are pointed at the active parent.
      EffectFactory.Instance().SetRoot(activeTransform);

      //Grab Connection Manager
      var connectionManager = GameSession.GetInstance().GetConnectionManager();

      //Init Versus Mode
      EngineManager.GetInstance().InitVersusMode(connectionManager.GetGameClientType(), this.matchEntries,
        this.GameSceneManager.GetTransitionBackground(), this.loadingMan,
        activeTransform, this.GameSceneManager.GetScenePointers().transform);

      activeTransform.gameObject.SetActive(false);

      yield return UiHelpers.HalfSecondWait;

      this.loadingMan.ReleaseUnusedMemory();
      // Set only after the half-second wait and the memory release, so the handover in MyUpdate
      // can happen no earlier than that.
      this.finishedLoading = true;

      //Call To Release Trans Lock If Applicable
      if (this.evCallback != null)
      {
        // Cleared after the call so the callback runs at most once.
        this.evCallback();
        this.evCallback = null;
      }

      this.GameSceneManager.GetFader().TransitionAlpha(1f, 0f, 1.1f);
      this.GameSceneManager.GetFader().TransitionColor(0f, 1f, 1f);

      //Set Active Back To False, To Allow For FPS Boost
      this.GameSceneManager.SetActive(false);
    }

    /// <summary>
    /// Builds a multi-line debug summary of state, transition values, scene count and whether
    /// loading is still running.
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder(30);
      builder.AppendLine(this.GetType().Name);
      builder.AppendLine("State: " + this.GetState().ToString());
      builder.AppendLine("Transition: " + this.GetTransitionPosition());
      builder.AppendLine("TransitionAlpha: " + this.GetTransitionAlpha());
      builder.AppendLine("Scenes To Load: " + this.scenesToAdd.Length);
      builder.AppendLine("Loading Content: " + !this.finishedLoading);
      return builder.ToString();
    }
  }
}
