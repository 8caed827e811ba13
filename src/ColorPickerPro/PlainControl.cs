/*
 * Derives from ExtraOptions and adds only a parameterless constructor.
 */
namespace ColorPickerPro;
#pragma warning disable 0414, 1591

public class PlainControl : ExtraOptions { public PlainControl(): base() {} }
