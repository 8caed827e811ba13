using System.ComponentModel;

/// <summary>
///     Base class for the program's type converters.
/// </summary>
public abstract class TypeConverterBase : TypeConverter {
	protected TypeConverterBase() {
	}
}
