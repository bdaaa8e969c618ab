/*
 * Declares an empty class with no fields, methods or constructors.
 */
namespace WelteLor.TBGFV
{
    public class ValueSourceBase
    {
    }
}
