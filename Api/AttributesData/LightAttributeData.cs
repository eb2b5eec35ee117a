using Title3DAdapter;

namespace Api.AttributesData
{
    /// <summary>
    /// Holds one light: an on switch, a LightSourceType, colour, direction, position and ambient
    /// colour as DoubleThreeValue triples, and float attenuation, range and spot angle.
    /// </summary>
    public struct LightAttributeData
    {
        public bool IsOn;
        public DoubleThreeValue LightColor;
        public LightSourceType LightSourceType;
        public DoubleThreeValue LightDirection;
        public DoubleThreeValue LightPosition;
        public float AttenuationMode;
        public float LightRange;
        public float SpotLightAngle;
        public DoubleThreeValue AmbientLightColor;
    }
}
