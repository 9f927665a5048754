/*
 * Enums list the choices for each part of an escalator, and the serializable Escalator class holds
 * one choice from each. Each enum member takes an integer value from 0 upward in the order it is
 * declared.
 */
using UnityEngine;

public enum StepGapLighting
{
    No,
    Yes
}
public enum TrussLighting
{
    No,
    Truss
}
public enum SkirtLighting
{
    No,
    Strip,
    Spots
}
public enum SpotLighting
{
    No,
    Led
}


/// <summary>
/// Casting to int gives 0 for W600 and 1 for W1000, not the number in the name.
/// </summary>
public enum StepWidth
{
    W600,
    W1000
}
public enum StepColor {
    Silver,
    SilverTreadGround,
    BlackTreadGround,
    Aluminium
}
public enum StepColorEdges {
    No,
    Yellow
}
public enum SkirtingMaterial
{
    Black,
    Steel
}
public enum BalustradeMaterial
{
    Steel,
    GlassClear,
    GlassGrey,
    GlassCrystal,
    GlassGreen
}
/// <summary>
/// No is 0, Two is 1 and Three is 2, so the integer value is not the count the name gives.
/// </summary>
public enum ControlBox {
    No,
    Two,
    Three
}


public enum HandrailProduct {
    Standart,
    Glossy
}
public enum HandrailEntry {
    Steel,
    Plastic
}
public enum HandrailColor {
    Black,
    Red,
    Orange,
    Blue,
    DarkBlue,
    Green,
    Grey,
    DarkGre,
    Brown
}
public enum BalustradeLighting {
    No,
    Led
}

public enum RgbLighting
{
    White,
    Red,
    Orange,
    Yellow,
    Green,
    RoyalBlue,
    MediumBlue,
    Purple
}


public enum Combs
{
    AluminiumNatural,
    AluminiumComposite,
    AluminiumNaturalWithYellow
}
public enum Combplete
{
    Aluminium,
    Etched
}


public enum DirectionIndication
{
    No,
    Premium,
    Standart
}


public enum CladdingMaterial
{
    Steel,
    WhiteAluminium,
    PowderCoated1013,
    PowderCoated7030,
    Greyy,
    PureWhite,
    Glass
}
public enum CladdingPanel
{
    Standart,
    Optical,
    Vertical
}
public enum DeckingMaterial
{
    OyserWhite,
    StoneGrey,
    GreyWhite,
    PureWhite,
    White,
    Steel
}
public enum CombplateLighting
{
    No,
    Yes
}
public enum FileState
{
    NotDownload,
    Downloading,
    Downloaded
}

/// <summary>
/// Unity serializes enum fields as their integer values, so inserting or reordering members above
/// changes what saved Escalator data means.
/// </summary>
[System.Serializable]
public class Escalator
{
    /// <summary>
    /// A new Escalator starts with the first member of every enum, for example a Steel balustrade,
    /// a Black handrail and No direction indication.
    /// </summary>
    public BalustradeMaterial balustradeMaterial;
    public HandrailColor handrailColor;
    public HandrailProduct handrailProduct;
    public DirectionIndication directionIndication;
    public StepWidth stepWidth;
    public DeckingMaterial deckingMaterial;
    public SkirtingMaterial skirtingMaterial;
    public Combs combs;
    public Combplete combplete;
    public StepColor stepColor;
    public StepColorEdges stepColorEdges;
    public StepGapLighting stepGapLighting;
    public ControlBox controlBox;
    public HandrailEntry handrailEntry;
    public CombplateLighting combplateLighting;
    public CladdingPanel claddingPanel;
    public CladdingMaterial claddingMaterial;
    public BalustradeLighting balustradeLighting;
    public TrussLighting trussLighting;
    public RgbLighting rgbLighting;
    public SpotLighting spotLighting;
}
