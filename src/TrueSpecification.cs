/*
 * Specification model whose IsSupported is unconditionally true; one enabled instance is shared as
 * the default via GetInstance and IDefaultProvider.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

public class TrueSpecification : ModelBase, IDefaultProvider<TrueSpecification>
{
    private static readonly TrueSpecification _return = new TrueSpecification
    {
        IsEnabled = true
    };
    public static TrueSpecification GetInstance()
    {
        return _return;
    }

    static TrueSpecification IDefaultProvider<TrueSpecification>.Default => GetInstance();

    public override bool IsSupported => true;
}
