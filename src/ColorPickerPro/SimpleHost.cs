/*
 * Derives from StateForm and adds nothing beyond a parameterless base constructor.
 */
namespace ColorPickerPro;
#pragma warning disable 0169, 0618, 1591

public class SimpleHost : StateForm { public SimpleHost(): base() {} }
