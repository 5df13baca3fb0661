/*
 * Shared protein colours; DNASequence maps them back to ProteinType by comparing against these
 * same fields, so an edit here stays consistent.
 */
using DG.Tweening;
using MagmaFlow.Framework;
using UnityEngine;

public class Constants
{
    public static Color BLUE = new Color(0, 0.2572759f, 0.7924528f);
    public static Color RED = new Color(0.8156863f, 0.02130717f, 0.007843119f);
    public static Color GREEN = new Color(0.1150408f, 0.4820000f, 0.04774528f);
    public static Color YELLOW = new Color(1.0f, 0.4333333f, 0.0000000f);
}
