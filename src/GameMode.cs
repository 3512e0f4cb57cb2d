/*
 * Empty abstract ScriptableObject type, usable only through its subclasses.
 */
using UnityEngine;

public abstract class GameMode : ScriptableObject
{
}
