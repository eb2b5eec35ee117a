/*
 * Names eight plugin kinds, from Distort to CustomBevel.
 */
namespace Api
{
    public enum TitlePluginType
    {
        Distort,
        Explosion,
        Frame,
        Twist,
        MotionPath,
        PathAnimation,
        SurfaceAnimation,
        CustomBevel
    }
}
