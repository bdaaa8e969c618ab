namespace TBGFV.RandomUtilities
{
    public class Random
    {
    }
}
