namespace Api
{
    /// <summary>
    /// The order matches the index passed to GetTexture.
    /// </summary>
    public enum ColorFaceType
    {
        FrontFace, // 0 is front face
        FrontBevelFace, // 1 is Bevel Front
        SideFace, // 2 is Side face
        BackBevelFace, // 3 is Bevel Back
        BackFace // 4 is back side
    }
}
