namespace Api.AttributesData
{
    /// <summary>
    /// Carries three doubles that are passed to and read back from Double3 keyframe tracks.
    /// </summary>
    public struct DoubleThreeValue
    {
        public double value1;
        public double value2;
        public double value3;
    }
}
