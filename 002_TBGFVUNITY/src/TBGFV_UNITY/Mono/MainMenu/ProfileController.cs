/*
 * Declares an empty class that holds no fields, state or methods.
 */
namespace TBGFV_UNITY.Mono.MainMenu
{
    public class ProfileController
    {
    }
}
