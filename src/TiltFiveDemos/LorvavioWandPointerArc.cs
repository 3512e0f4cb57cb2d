namespace TiltFiveDemos
{
/// <summary>
/// The first wand's arc pointer in the Lorvavio scenes.
/// </summary>
public class LorvavioWandPointerArc : WandPointer
{
}

/// <summary>
/// The second wand's arc pointer in the Lorvavio scenes.
/// </summary>
public class LorvavioWandPointerArc2 : WandPointer
{
}
}
