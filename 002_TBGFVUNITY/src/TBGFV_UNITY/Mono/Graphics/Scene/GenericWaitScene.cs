using System;

using AnimationEngine;
using App.WrappedText;
using TBGFV_UNITY.Graphics.Sprites.Lib;

using UnityEngine;
using UnityEngine.UI;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class GenericWaitScene : GameScene
  {
    //Window Data To Display, Need To Manually Load In
    private BlankWindowController windowObj;
    private Text mainTxt;

    //Sends Update On Boolean Time Elapsed
    private Effect timedThreshold;
    private Action timeoutCallback;
    private Action returnCallback;

    //Highest Parent Of Our Scene
    private Transform baseParent;
    private Transform scenesParent;

    //Text To Display
    private string subTitle;

    public GenericWaitScene()
    {
    }

    //Post Init
    public GenericWaitScene Configure(Effect timedThreshold, Action timeoutCallback, Action returnCallback, string subTitle)
    {
      this.timedThreshold = timedThreshold;
      this.timeoutCallback = timeoutCallback;
      this.returnCallback = returnCallback;
      this.subTitle = subTitle;

      //Return Reference
      return this;
    }

    public override void OnEnter()
    {
      //Grab LoadingManager
      LoadingManager loadingManager = this.GameSceneManager.Loading;
      EffectFactory effectFactory = EffectFactory.Instance();

      this.baseParent = this.GameSceneManager.MainCanvas.transform;
      this.scenesParent = this.GameSceneManager.GetBehindCanvas().transform;

      //Instantiate Destroyable Component
      this.windowObj = loadingManager.ClonePrefab(null, "TextWindowUI").GetComponent<BlankWindowController>();

      //Get Text Component
      this.mainTxt = this.windowObj.gameObject.GetComponentInChildren<Text>();

      //Set Background Objects Active As False
      this.windowObj.DESTROY_ON_EXIT = false;

      //Disable Raycasts
      this.windowObj.GetCanvasGroup().interactable = false;
      this.windowObj.GetCanvasGroup().blocksRaycasts = false;
      this.windowObj.GetCanvasGroup().alpha = 1f;

      //Set As Child Of Canvas
      this.windowObj.transform.SetParent(this.baseParent, false);

      //Set Background Texture Color And Alpha
      this.windowObj.GetBackground().color = new Color(0f, 0f, 0f, 0.8f);

      //Set Window Position
      this.windowObj.SetWindowPos(VectorExtensions.ToCenteredCanvasPosition(ScreenLayout.Origin));

      //Set Object Size
      this.windowObj.SetTextWindowDim(1920f, 1000f);

      //Set Window Text
      this.mainTxt.text = this.subTitle;

      //Load In Timer Text Object
      GameObject timerButton = loadingManager.GetTextObject(this.transform, GameFont.BlueText);

      //Create Numerical Text
      this.remainTimeTxt = new LabelElement();

      //Center Text
      this.remainTimeTxt.Create(string.Empty, timerButton, Color.white, 0, 10, new Vector2(960f, 810f), false, 1f);
      this.remainTimeTxt.SetSortingOrder(1300);
      this.remainTimeTxt.SetScale(new Vector2(1f, 1f));
      this.remainTimeTxt.SetCharacterSpacing(8);
      this.remainTimeTxt.SetAlignment(1);
      this.remainTimeTxt.SetVisible(true);
    }

    public override void OnExit()
    {
      //Destroy Object
      GameObject.Destroy(this.windowObj.gameObject);
    }

    public override void OnHide()
    {
    }

    public override void MyUpdate(bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      base.MyUpdate(otherScreenHasFocus, coveredByOtherScreen);

      // The timer does not advance while the scene is transitioning in or out.
      if (this.IsTransitioning())
      {
        return;
      }

      //Update Threshold
      bool hasReturned = this.timedThreshold.Tick(Time.deltaTime);

      if (hasReturned)
      {
        //Clear Reference To Self After Done
        this.ExitScene();

        //Which Callback Should I Invoke?
        if (this.timedThreshold.HasTimedOut())
        {
          this.timeoutCallback();
        }
        else
        {
          this.returnCallback();
        }
      }
      else
      {
        //Display Whole Seconds Left
        float deltatier = this.timedThreshold.GetRemainingTime();

        // Rounded up, so a 3 second wait counts 3, 2, 1. Zero or negative remaining time shows "0".
        if (deltatier > 0f)
        {
          this.remainTimeTxt.SetText(((int)Math.Ceiling(deltatier)).ToString());
        }
        else
        {
          this.remainTimeTxt.SetText("0");
        }
      }
    }
  }
}
