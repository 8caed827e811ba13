/*
 * Reports that TMember can be converted from and to, and leaves all other types to the base
 * converter.
 */
using System;
using System.ComponentModel;
public sealed class SelfTypeConverter<TMember,TMember2>:TypeConverterBase where TMember2:IFactory<TMember,TMember2> { public override bool CanConvertFrom(ITypeDescriptorContext? context,Type? type) => type==typeof(TMember)||base.CanConvertFrom(context,type); public override bool CanConvertTo(ITypeDescriptorContext? context,Type? type) => type==typeof(TMember)||base.CanConvertTo(context,type); }
