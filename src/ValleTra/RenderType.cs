/*
 * Render paths: None 0, SurfaceTexture 1, CPU frame callback 2, GPU frame callback 3.
 */
namespace ValleTra
{
    public enum RenderType
    {
        None = 0,
        SurfaceTexture = 1,
        FrameCallback_CPU = 2,
        FrameCallback_GPU = 3
    }
}
