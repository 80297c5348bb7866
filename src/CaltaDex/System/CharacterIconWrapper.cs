namespace CaltaDex.System
{
    /// <summary>
    /// Wrapper slot for the character icon. No script command reaches the icon through it; the
    /// icon (CharacterIcon) asks GraphicWrapper for the graphics it shows.
    /// </summary>
    public class CharacterIconWrapper
    {
    }
}
