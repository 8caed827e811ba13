/*
 * An IDisposable value whose Dispose does nothing, for using blocks without cleanup.
 */
using System;
using System.Runtime.CompilerServices;
/// <summary>
/// Equals returns false for any argument, the hash is always zero, EqualTo always returns true and
/// NotEqualTo always returns false.
/// </summary>
public struct NullScope:IDisposable{public void Dispose(){}[MethodImpl(MethodImplOptions.AggressiveInlining)]public override bool Equals(object? obj)=>false;[MethodImpl(MethodImplOptions.AggressiveInlining)]public override int GetHashCode()=>default;[MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool EqualTo(NullScope left,NullScope right)=>true;[MethodImpl(MethodImplOptions.AggressiveInlining)]public static bool NotEqualTo(NullScope left,NullScope right)=>false;}
