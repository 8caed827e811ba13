/*
 * Abstract Attribute subclass with no members of its own; most attributes in this set derive from
 * it.
 */
#pragma warning disable IDE0130

using System;

public abstract class DescriptorAttribute : Attribute
{
    protected DescriptorAttribute()
    {
    }
}
