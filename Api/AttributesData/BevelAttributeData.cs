namespace Api.AttributesData
{
    /// <summary>
    /// Holds bevel settings as plain integers: a selected model index and five values.
    /// </summary>
    public struct BevelAttributeData
    {
        public int BevelModelSelectIndex;
        public int BevelExtrusionValue;
        public int BevelWeightValue;
        public int BevelBorderValue;
        public int BevelDepthValue;
        public int BevelPrecisionValue;
    }
}
