/*
 * Declares the label element field remainTimeTxt of the wait scene.
 */
using App.WrappedText;

namespace TBGFV_UNITY.Mono.Graphics.Scene
{
  public partial class GenericWaitScene
  {
    private LabelElement remainTimeTxt;
  }
}
