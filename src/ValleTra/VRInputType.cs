namespace ValleTra
{
    /// The VR input type refers to enterance for input from user.
    public enum VRInputType
    {
        /// <summary>
        /// None is 0, so a default value records no input source.
        /// </summary>
        None = 0,
        ReticleIntact = 1,
        Controller = 2,
        TouchPad = 3,
        Voice = 4,
        GamePad = 5
    }
}
