/// <summary>
/// Names three sword interaction modes: Reflection, Destruction and Nothing.
/// </summary>
public enum PlayerSwordInteractionMode
{
    Reflection,
    Destruction,
    Nothing
}
