using System;
using System.Collections;
using System.Collections.Generic;
public interface ICursor<T>:aio<T>,IReadOnlyCollection<T>,IEnumerable<T>,IEnumerable,IHasStart<T>,IStartable<T>,IEnd<T>,abr<T>,IReadCursor<T>,adu<T>,IValueSource2<T>,IStructuralTuple<T>,wu<T>,IEnumerator<T>,IEnumerator,IDisposable { T Start { get; } T Current { get; } T ResetCursor(); T IStartable<T>.Beginning=>Start; T IReadCursor<T>.Current=>Current; T IEnumerator<T>.Current=>Current; object IEnumerator.Current=>Current; void IEnumerator.Reset()=>ResetCursor(); void IDisposable.Dispose(){}}
