/*
 * Runs the held action, if there is one, when the base class calls Execute.
 */
using System;
public sealed class DeferredAction(Action action,bool flag=false):ValueHolder<Action>(action,flag){protected override void Execute(bool disposing){Value?.Invoke();}}
