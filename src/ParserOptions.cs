/*
 * Holds parser settings as plain get/set properties marked for System.Text.Json serialization,
 * with some defaults set in the constructor. It also exposes the inherited roaming, machine and
 * user option stores as typed objects. AppHost3 loads one instance through AppSettings5.LoadAll,
 * with ReaderOptions, DefaultSettings and PlainControl as the other type arguments. The setters
 * store values as given, with no range or null checks, so any limits must be enforced by the
 * callers that read these values.
 */
using System.Text.Json.Serialization;

public sealed class ParserOptions : AppDataLocations
{
	private string keySeparator;

	private string pairSeparator;

	private string valueSeparator;

	private bool hasHeader;

	private int maxRows;

	private int maxColumns;

	private int maxFieldLength;

	private int bufferSize;

	private int retries;

	private Stage2 firstMode;

	private bool trim;

	private Stage2 secondMode;

	private Stage2 thirdMode;

	private int timeout;

	private int delay;

	private bool strict;

	[JsonPropertyName("")]
	public string KeySeparator
	{
		get
		{
			return keySeparator;
		}
		set
		{
			keySeparator = value;
		}
	}

	[JsonPropertyName("")]
	public string PairSeparator
	{
		get
		{
			return pairSeparator;
		}
		set
		{
			pairSeparator = value;
		}
	}

	/// <summary>
	/// Joins the key and pair separators in that order. With the constructor defaults, ";" + " "
	/// gives "; ". A null part counts as empty, because string concatenation treats null that way.
	/// </summary>
	internal string Separators
	{
		get
		{
			return KeySeparator + PairSeparator;
		}
	}

	[JsonPropertyName("")]
	public string ValueSeparator
	{
		get
		{
			return valueSeparator;
		}
		set
		{
			valueSeparator = value;
		}
	}

	[JsonPropertyName("")]
	public bool HasHeader
	{
		get
		{
			return hasHeader;
		}
		set
		{
			hasHeader = value;
		}
	}

	[JsonPropertyName("")]
	public int MaxRows
	{
		get
		{
			return maxRows;
		}
		set
		{
			maxRows = value;
		}
	}

	[JsonPropertyName("")]
	public int MaxColumns
	{
		get
		{
			return maxColumns;
		}
		set
		{
			maxColumns = value;
		}
	}

	[JsonPropertyName("")]
	public int MaxFieldLength
	{
		get
		{
			return maxFieldLength;
		}
		set
		{
			maxFieldLength = value;
		}
	}

	[JsonPropertyName("")]
	public int BufferSize
	{
		get
		{
			return bufferSize;
		}
		set
		{
			bufferSize = value;
		}
	}

	[JsonPropertyName("")]
	public int Retries
	{
		get
		{
			return retries;
		}
		set
		{
			retries = value;
		}
	}

	[JsonPropertyName("")]
	public Stage2 FirstMode
	{
		get
		{
			return firstMode;
		}
		set
		{
			firstMode = value;
		}
	}

	[JsonPropertyName("")]
	public bool Trim
	{
		get
		{
			return trim;
		}
		set
		{
			trim = value;
		}
	}

	[JsonPropertyName("")]
	public Stage2 SecondMode
	{
		get
		{
			return secondMode;
		}
		set
		{
			secondMode = value;
		}
	}

	[JsonPropertyName("")]
	public Stage2 ThirdMode
	{
		get
		{
			return thirdMode;
		}
		set
		{
			thirdMode = value;
		}
	}

	[JsonPropertyName("")]
	public int Timeout
	{
		get
		{
			return timeout;
		}
		set
		{
			timeout = value;
		}
	}

	[JsonPropertyName("")]
	public int Delay
	{
		get
		{
			return delay;
		}
		set
		{
			delay = value;
		}
	}

	[JsonPropertyName("")]
	public bool Strict
	{
		get
		{
			return strict;
		}
		set
		{
			strict = value;
		}
	}

	/// <summary>
	/// Fields not set here keep their type defaults: false for HasHeader and Trim, zero for
	/// MaxRows, BufferSize, Retries, Timeout and Delay, and default(Stage2) for FirstMode and
	/// SecondMode. Properties that the loaded data leaves out keep these starting values.
	/// </summary>
	public ParserOptions()
	{
		keySeparator = ";";
		pairSeparator = " ";
		valueSeparator = "=";
		maxColumns = 100;
		maxFieldLength = 5;
		thirdMode = (Stage2)4;
		strict = true;
	}

	/// <summary>
	/// Each of these getters casts an inherited store to its concrete type. A stored object of
	/// another type throws InvalidCastException, and null is returned as null.
	/// </summary>
	public override DefaultSettings GetServerOptions()
	{
		return (DefaultSettings)roaming;
	}

	public override ColorPickerPro.PlainControl GetTransportOptions()
	{
		return (ColorPickerPro.PlainControl)machine;
	}

	public override ReaderOptions GetUserOptions()
	{
		return (ReaderOptions)user;
	}
}
