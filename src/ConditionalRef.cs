using System;
using System.Runtime.CompilerServices;
public ref partial struct ConditionalRef{private readonly ref int lockRef;private readonly bool disposeWhenEquals;private readonly Func<bool,bool>? exchange;[MethodImpl(MethodImplOptions.AggressiveInlining)]public static ConditionalRef Create(ref int @lock,Func<bool,bool>? exchange=null,bool disposeWhenEquals=false)=>new ConditionalRef(ref @lock,exchange,disposeWhenEquals);}
