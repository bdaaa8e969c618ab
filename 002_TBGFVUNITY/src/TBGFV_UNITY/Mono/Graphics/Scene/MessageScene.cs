using System;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public class MessageScene : GameScene
  {
    //Window To Display
    private string msg;
    private Action evCallback;

    //Delta
    private float waitTime;
    private float delta = 0;

    //Window Sizes
    float winW;
    float winH;

    //Window To Display
    private BlankWindowController windowObj;

    public MessageScene()
    {
      // Minimum and maximum transition times are set independently: 0.5 and 0.3.
      this.SetTransitionOnTime(0.5f);
      this.SetTransitionOffTime(.3f);
    }

    /**
     * Sets The Text, Wait Time, Callback And Size Of The Message Window.
     */
    public MessageScene Show(string msg, float waitTime = 2f, Action callback = null, bool nullifyDoneLoading = false, float winW = 1400f, float winH = 300f)
    {
      // The flag is passed straight through as the done-loading state.
      this.SetDoneLoading(nullifyDoneLoading);

      //Set Message Size
      this.msg = msg;
      this.waitTime = waitTime;
      this.evCallback = callback;

      this.winW = winW;
      this.winH = winH;

      return this;
    }

    public override void OnEnter()
    {
      //Grab Loading Manager
      LoadingManager loadingManager = this.GameSceneManager.Loading;

      //Instantiate Destroyable Component
      this.windowObj = loadingManager.ClonePrefab(null, "TextWindowUI").GetComponent<BlankWindowController>();

      //Set WindowUI As Child Of Canvas
      this.windowObj.transform.SetParent(this.GameSceneManager.MainCanvas.transform, false);

      //Set Window Text
      this.windowObj.gameObject.GetComponentInChildren<Text>().text = this.msg;

      //Set Background Objects Active As False
      this.windowObj.DESTROY_ON_EXIT = false;

      //Disable Raycasts
      this.windowObj.GetCanvasGroup().interactable = false;
      this.windowObj.GetCanvasGroup().blocksRaycasts = false;
      this.windowObj.GetCanvasGroup().alpha = 1f;

      //Set Background Texture Color And Alpha
      this.windowObj.GetBackground().color = new UnityEngine.Color(0f, 0f, 0f, 0.8f);

      //Set Window Size
      this.windowObj.SetWindowPos(UnityEngine.Vector2.zero);
      this.windowObj.SetTextWindowDim(this.winW, this.winH);
    }

    public override void OnExit()
    {
      UnityEngine.GameObject.Destroy(this.windowObj.gameObject);
    }

    public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);

      //Set Background Alpha To Match TransitionState
      this.windowObj.GetCanvasGroup().alpha = this.GetTransitionAlpha();

      //Don't Kill Scene For Transition
      if (this.IsCoveredByOtherScreen() || this.IsTransitioning())
      {
        return;
      }

      //Unity Delta Shortcut
      this.delta += UnityEngine.Time.deltaTime;

      //Does MilliSecond Delta Go Past Set Amount
      if (this.delta >= this.waitTime)
      {
        //Execute Any Callbacks When Window Closes
        if (this.evCallback != null)
        {
          // The callback runs before the scene starts exiting.
          this.evCallback();
        }

        //Destroy This Scene
        this.ExitScene();
      }
    }
  }
}
