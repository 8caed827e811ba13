/*
 * Groups a colour model with the three CssLength units of its channels, kept in the order First,
 * Second, Third.
 */
using System.Text.Json.Serialization;

public class ColorSet(Stage2 model, CssLength first, CssLength second, CssLength third)
{
    [JsonPropertyName("")]
    public Stage2 Model { get; init; } = model;

    [JsonPropertyName("")]
    public CssLength First { get; init; } = first;

    [JsonPropertyName("")]
    public CssLength Second { get; init; } = second;

    [JsonPropertyName("")]
    public CssLength Third { get; init; } = third;
}
