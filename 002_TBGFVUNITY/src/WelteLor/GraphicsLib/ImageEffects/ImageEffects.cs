// Only named by using directives.
namespace WelteLor.GraphicsLib.ImageEffects
{
}
