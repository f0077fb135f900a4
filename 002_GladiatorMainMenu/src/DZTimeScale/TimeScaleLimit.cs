namespace DZTimeScale
{
    // a wish to slow the game down to Scale; the slowest wish held by TimeScaleManager wins
    public class TimeScaleLimit
    {
        public readonly float Scale;

        public TimeScaleLimit(float scale)
        {
            Scale = scale;
        }
    }
}
