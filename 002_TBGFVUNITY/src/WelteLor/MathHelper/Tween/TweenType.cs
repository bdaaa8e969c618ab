namespace WelteLor.MathHelper.Tween
{
    /// <summary>
    /// Easing curves; EventBus maps each to a progress curve over the tween's span.
    /// </summary>
    public enum TweenType
    {
        Linear,
        Exponential,
        QuadraticIn,
        QuadraticOutIn,
        CubicOut,
        Elastic
    }
}
