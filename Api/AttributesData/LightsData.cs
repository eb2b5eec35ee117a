namespace Api.AttributesData
{
    /// <summary>
    /// Pairs the data for the main light with the data for the ambient light.
    /// </summary>
    public struct LightsData
    {
        public LightAttributeData LightData;
        public LightAttributeData AmbientLightData;
    }
}
