/*
 * Builds and shows an error dialog and returns its outcome. The text joins the operation, decoded
 * strings, the exception message (or a decoded fallback when IsNullOrEmptyText rejects it) and the
 * suffix, and the stack trace is attached only on request.
 */
using System;

public static class ErrorReporter {
	public static DialogOutcome CreateError (Exception? exception, string operation = "Operation", string suffix = "", object? context = default, DialogKind kind = DialogKind.Error, bool includeStackTrace = false) {
		AppHost2 host = AppHost2.Current3;
		ValidationMessage message = new ValidationMessage (
			string.Concat (
				operation,
				Decoder2.Decode (""),
				StringHelpers.IsNullOrEmptyText (exception?.Message) ? Decoder2.Decode ("") : exception!.Message,
				StringHelpers.PrependIfNotEmpty (suffix, Decoder2.Decode (""))),
			host.ExecutablePath,
			kind,
			DialogIcon.Error,
			null);
		message.Detail = includeStackTrace ? exception?.StackTrace : null;
		return host.ShowDialog (message, context, default, default);
	}
}
