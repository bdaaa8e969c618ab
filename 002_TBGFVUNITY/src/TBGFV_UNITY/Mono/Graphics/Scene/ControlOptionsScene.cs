/*
 * Shows the Rewired ControlMapper UI as a scene. Load clones the ControlMapperUI prefab under the
 * main canvas, wires its back button to this scene's callback and points it at the Rewired input
 * manager, and Unload destroys the clone; transitions last 0.3 s on and 0.2 s off.
 */
using UnityEngine;
using Rewired.UI.ControlMapper;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public class ControlOptionsScene : GameScene
  {
    private GameObject controlMapperObject;

    public ControlOptionsScene ()
    {
      this.SetTransitionOnTime(0.3f);
      this.SetTransitionOffTime(0.2f);
    }

    public override void Load()
    {
      LoadingManager manager = this.GameSceneManager.Loading;
      controlMapperObject = manager.ClonePrefab(null, "ControlMapperUI");
      // Found by object name, so an object named exactly "Rewired Input Manager" must exist when
      // Load runs.
      GameObject inputManager = GameObject.Find("Rewired Input Manager");
      controlMapperObject.GetComponent<ControlMapper>().SetBackButtonAction(this.GiveControlMapperBackButtonFunctionality);
      controlMapperObject.transform.SetParent(this.GameSceneManager.MainCanvas.transform, false);

      ControlMapper controlMapperScript = controlMapperObject.GetComponent<ControlMapper>();
      controlMapperScript.rewiredInputManager = inputManager.GetComponent<Rewired.InputManager>();
      controlMapperObject.SetActive(true);
    }
    /// <summary>
    /// Give functionality to back button of control mapper
    /// </summary>
    private void GiveControlMapperBackButtonFunctionality()
    {
        OnBackControlMapperNotifCallBack();
    }

    public override void Unload()
    {
      Destroy(controlMapperObject.gameObject);
    }
  }
}
