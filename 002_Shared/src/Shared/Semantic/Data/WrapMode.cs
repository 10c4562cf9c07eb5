namespace Shared.Semantic.Data
{
    /// <summary>
    /// Defines the texture wrapping style for the texture.
    /// If you add a new texture mode, to the render pipeline in each subsequent step is added a new enum as well as some shader lines!
    /// </summary>
    public enum WrapMode
    {
        /// <summary>
        /// Each mode must also exist in every later render step and its shaders.
        /// </summary>
        NONE = 0,
        WRAP = 1,
        MIRROR = 2,
        CLAMP = 3,
        BORDER = 4,
    }
}
