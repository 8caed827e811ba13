/*
 * Assigns byte codes that fall into three groups by their remainder on division by 4: 0 with
 * Pending, 1 with Started and 2 with Succeeded. No code leaves remainder 3, and the largest code
 * is 62. Many codes carry a FormattedText glyph with an Alternate text, while the numbered
 * variants and the trailing aliases carry none.
 */
#pragma warning disable 1591

#nullable disable


/// <summary>
/// Determines the status of an operation.
/// </summary>
public enum StatusCode : byte
{
    /// <summary>
    /// Pending, Queued, Waiting, Skipped, Unknown and Tracking2–4 are all multiples of 4, for
    /// example Skipped 12 = 3·4.
    /// </summary>
    [FormattedText("", "", '-', default(CodeKind), Alternate = "")]
    Pending = 0,

    [FormattedText("", "", '•', default(CodeKind), Alternate = "")]
    Queued = 4,

    [FormattedText("", "", '⌚', default(CodeKind), Alternate = "")]
    Waiting = 8,

    [FormattedText("", "", '⏭', default(CodeKind), Alternate = "")]
    Skipped = 12,

    [FormattedText("", "", '?', default(CodeKind), Alternate = "")]
    Unknown = 16,

    Tracking2 = 52,

    Tracking3 = 56,

    Tracking4 = 60,

    /// <summary>
    /// Started and every code down to Waiting5 leave remainder 1, for example Paused 13 = 3·4 + 1
    /// and Waiting5 61 = 15·4 + 1.
    /// </summary>
    [FormattedText("", "", '→', default(CodeKind), Alternate = "")]
    Started = 1,

    Completed2 = 1,

    Completed3 = 1,

    Completed4 = 1,

    [FormattedText("", "", '↦', default(CodeKind), Alternate = "")]
    Input = 5,

    Input2 = 5,

    [FormattedText("", "", '⇥', default(CodeKind), Alternate = "")]
    Output = 9,

    Output2 = 9,

    [FormattedText("", "", '⏸', default(CodeKind), Alternate = "")]
    Paused = 13,

    [FormattedText("", "", '⏰', default(CodeKind), Alternate = "")]
    Waiting2 = 17,

    Waiting3 = 53,

    Waiting4 = 57,

    Waiting5 = 61,

    /// <summary>
    /// A message indicating success.
    /// </summary>
    [FormattedText("", "", '✅', default(CodeKind), Alternate = "")]
    Succeeded = 2,

    /// <summary>
    /// A message indicating success.
    /// </summary>
    Successful = 2,

    /// <summary>
    /// A message indicating failure.
    /// </summary>
    [FormattedText("", "", '❌', default(CodeKind), Alternate = "")]
    Failed = 6,

    /// <summary>
    /// A message indicating a warning.
    /// </summary>
    [FormattedText("", "", '⚠', default(CodeKind), Alternate = "")]
    Warned = 10,

    /// <summary>
    /// Like Succeeded, Failed and Warned, Error leaves remainder 2 (14 = 3·4 + 2), and so does each
    /// task code below it, up to TaskTimedOut at 62.
    /// </summary>
    [FormattedText("", "", '↶', default(CodeKind), Alternate = "")]
    Error = 14,

    [FormattedText("", "", '⌛', default(CodeKind), Alternate = "")]
    TaskCompleted = 18,

    [FormattedText("", "", '⛔', default(CodeKind), Alternate = "")]
    TaskFailed = 22,

    [FormattedText("", "", '…', default(CodeKind), Alternate = "")]
    TaskContinuing = 26,

    [FormattedText("", "", '✓', default(CodeKind), Alternate = "")]
    Verified = 30,

    [FormattedText("", "", 'ℹ', default(CodeKind), Alternate = "")]
    Informed = 34,

    TaskCanceled = 54,

    TaskAborted = 58,

    TaskTimedOut = 62,

    /// <summary>
    /// None, Normal or Running, and Completed repeat 0, 1 and 2, the three remainders, and
    /// Indeterminate repeats Waiting at 8.
    /// </summary>
    None = 0,

    Normal = 1,

    Running = 1,

    Completed = 2,

    Indeterminate = 8,
}
