/*
 * Collects a product's value entries by reflection, exposes them as an enumerable, and supplies
 * four built-in entries through factory methods. Each built-in property stores its instance in a
 * static field on first access. Because the class is not generic, every subclass instance sees the
 * object created by whichever instance asked first, and the virtual properties let a subclass
 * return its own variant. Items runs the reflection scan once per instance and keeps the resulting
 * array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class ProductBase
  : IEnumerable<ValueEntryBase>, Checkable
{
  /// <summary>
  /// Stays null until Items is first read. After that the same array is returned, even if the
  /// properties would now yield other objects.
  /// </summary>
  protected ValueEntryBase[]? cachedItems;
  private static FeatureFlag? extensionProduct;
  private static FeatureFlag? emptyProduct;
  private static LabeledValue<int>? quantityValue;
  private static FeatureFlag? licenseProduct;

  /// <summary>
  /// Reads public static fields and public instance properties whose types are value entries. The
  /// built-in virtual properties match this filter, so the first Items call also creates any
  /// built-in entry not yet created. Items itself is an array type and is excluded.
  /// </summary>
  public virtual ValueEntryBase[] Items =>
    cachedItems ??=
        this.GetType()
            .GetFields(BindingFlags.Static | BindingFlags.Public)
            .Where(@field => @field.FieldType.IsAssignableTo(typeof(ValueEntryBase)))
            .Select<FieldInfo, ValueEntryBase>
               (@field => (ValueEntryBase)@field.GetValue(null)!)
            .Concat(this.GetType()
            .GetProperties(BindingFlags.Instance | BindingFlags.Public)
            .Where(property => property.PropertyType.IsAssignableTo(typeof(ValueEntryBase)))
            .Select(property => (ValueEntryBase)property.GetValue(this)!))
            .ToArray();
  public bool IsEmpty => 
    Items == null || Items.Length == 0;

  public IEnumerator<ValueEntryBase> GetEnumerator() => ((IEnumerable<ValueEntryBase>)Items).GetEnumerator();
  IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

  /// <summary>
  /// Only Enterprise defaults to enabled; every other edition defaults to false unless the caller
  /// passes a value. Ranking is set by the object initializer after construction.
  /// </summary>
  protected FeatureFlag CreateExtension
      (string description = "Extend product functionality by authoring your own product extensions and"
                                + " plugins in C#.",
       LocalizedValue<bool>? defaultValue = default,
       LocalizedValue<bool>? baseValue = default,
       LocalizedValue<bool>? proValue = default,
       LocalizedValue<bool>? enterpriseValue = default,
       ProcessingOptions options = default,
       Tier3? ranking = null)
    => new FeatureFlag(65284,
                       "",
                       "",
                       description,
                       defaultValue ?? LocalizedValue<bool>.Of(false),
                       baseValue ?? LocalizedValue<bool>.Of(false),
                       proValue ?? LocalizedValue<bool>.Of(false),
                       enterpriseValue ?? LocalizedValue<bool>.Of(true),
                       options)
       { Ranking = ranking };

  /// <summary>Disabled by default.</summary>
  public virtual FeatureFlag ExtensionProduct => extensionProduct ??= CreateExtension("");

  /// <summary>
  /// Off in every edition except Enterprise, which is on and carries text. Unlike the other
  /// factories, it takes no per-edition overrides.
  /// </summary>
  protected FeatureFlag CreateEmpty(Tier3? ranking = null)
    => new FeatureFlag(65281,
        "",
        "",
        "",
        LocalizedValue<bool>.Of(false),
        LocalizedValue<bool>.Of(false),
        LocalizedValue<bool>.Of(false),
        LocalizedValue<bool>.FromTuple((true, "")),
        default)
     { Ranking = ranking };

  public virtual FeatureFlag EmptyProduct => emptyProduct ??= CreateEmpty();

  /// <summary>
  /// Editions the caller leaves unset get LocalizedValue&lt;int&gt;.Empty, which holds zero and
  /// non-null text. The entry is marked numeric, and Title is reassigned by the initializer after
  /// construction.
  /// </summary>
  protected LabeledValue<int> CreateQuantity
      (LocalizedValue<int>? defaultValue = default,
       LocalizedValue<int>? baseValue = default,
       LocalizedValue<int>? proValue = default,
       LocalizedValue<int>? enterpriseValue = default,
       Tier3? ranking = null)
    => new LabeledValue<int>(65285,
                             "",
                             "",
                             "",
                             defaultValue ?? LocalizedValue<int>.Empty,
                             baseValue ?? LocalizedValue<int>.Empty,
                             proValue ?? LocalizedValue<int>.Empty,
                             enterpriseValue ?? LocalizedValue<int>.Empty,
                             ProcessingOptions.Numeric,
                             Tier2.Number)
       { Ranking = ranking,
         Title = "" };

  public virtual LabeledValue<int> QuantityValue => quantityValue ??= CreateQuantity();

  /// <summary>
  /// A null suffix adds nothing to the description. Its defaults differ from the other factories:
  /// the default edition is on, Base and Pro are off, and Enterprise is on with text.
  /// </summary>
  protected FeatureFlag CreateLicense
      (string? descriptionSuffix = null,
       LocalizedValue<bool>? defaultValue = default,
       LocalizedValue<bool>? baseValue = default,
       LocalizedValue<bool>? proValue = default,
       LocalizedValue<bool>? enterpriseValue = default,
       ProcessingOptions options = default,
       Tier3? ranking = null)
    => new FeatureFlag(65282,
                       "",
                       "",
                       "" + descriptionSuffix,
                       defaultValue ?? LocalizedValue<bool>.Of(true),
                       baseValue ?? LocalizedValue<bool>.Of(false),
                       proValue ?? LocalizedValue<bool>.Of(false),
                       enterpriseValue ?? LocalizedValue<bool>.FromTuple((true, "")),
                       options)
       { Ranking = ranking };

  public virtual FeatureFlag LicenseProduct => licenseProduct ??= CreateLicense();
}
