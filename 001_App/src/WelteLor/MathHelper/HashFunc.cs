namespace WelteLor.MathHelper
{
    /// <summary>
    /// A deterministic 32-bit hash of integers: the same seed and input give the same value on
    /// every machine.
    /// </summary>
    public abstract class HashFunc
    {
        public abstract uint HashInts(params int[] data);

        public virtual uint HashInt(int data)
        {
            return HashInts(data);
        }
    }
}
