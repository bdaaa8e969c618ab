/*
 * Holds no members; the scene manager only creates one in Awake.
 */
namespace TBGFV_UNITY.Mono.Graphics.Scene
{
    public class SceneBuilder
    {
    }
}
