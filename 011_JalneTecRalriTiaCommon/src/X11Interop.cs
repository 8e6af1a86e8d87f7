namespace JalneTec.RalriTia.Common
{
    /// <summary> Which rendering API to use. </summary>
    public enum RenderBackend
    {
        /// <summary>
        /// Default is first, so it is the zero value an unset field takes.
        /// </summary>
        Default,

        /// <summary> Desktop OpenGL. </summary>
        OpenGL,

        /// <summary> Embedded OpenGL ES. </summary>
        OpenGLES,

        /// <summary> Vulkan. </summary>
        Vulkan,

        /// <summary> CPU software rasterisation. </summary>
        Software,
    }

    /// <summary>
    /// The windowing system that hosts the renderer, one per supported desktop OS.
    /// </summary>
    public enum RenderHostPlatform
    {
        X11,
        Win32,
        MacOS
    }

    /// <summary> Identifies the rendering platform for diagnostics. </summary>
    public enum RuntimePlatform
    {
        /// <summary>
        /// First member, so it is the zero value when detection has not set a platform.
        /// </summary>
        Unknown,
        Windows,
        Linux,
        MacOS,
    }
}
