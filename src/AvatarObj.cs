/*
 * Serializable record of an avatar's name, four part colors and two integer style choices.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AvatarObj
{
    public string AvatarName;
    public Color SkinColor;
    public Color ShirtColor;
    public Color PantsColor;
    public Color LogoColor;
    public int ArmStyle;
    public int TopStyle;
}
