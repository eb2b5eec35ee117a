namespace Api.AttributesData
{
    /// <summary>
    /// Holds camera settings as floats: a lens value, a distance and three direction components.
    /// </summary>
    public struct CameraAttributeData
    {
        public float CameraLenValue;
        public float DistanceValue;
        public float XDirection;
        public float YDirection;
        public float ZDirection;
    }
}
