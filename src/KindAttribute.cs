/*
 * Sealed attribute that stores the one KindCode given to its primary constructor in a private
 * field.
 */
#pragma warning disable IDE0130

using System;

public sealed class KindAttribute(KindAttribute.KindCode kindCode) : Attribute
{
    private readonly KindCode kindCode = kindCode;

    /// <summary>
    /// Thirteen codes, each name ending in its own value from 0 to 12.
    /// </summary>
    public enum KindCode
    {
        Code0 = 0,
        Code1 = 1,
        Code2 = 2,
        Code3 = 3,
        Code4 = 4,
        Code5 = 5,
        Code6 = 6,
        Code7 = 7,
        Code8 = 8,
        Code9 = 9,
        Code10 = 10,
        Code11 = 11,
        Code12 = 12,
    }
}
