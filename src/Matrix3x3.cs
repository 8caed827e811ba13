/*
 * Stores a 3×3 float matrix as nine row-major floats in 36 bytes and overlays three views on that
 * storage: named elements, Vector3 rows at byte offsets 0, 12 and 24, and strided read-only column
 * views. Element-wise arithmetic works row by row through Vector3. Multiply and the row-vector
 * transforms copy a strided column into a Vector3 so Dot can use it. Determinant, Adjugate and
 * Inverse build on the cofactor properties, and Inverse passes its result through Scale.
 * Conversions, span copying, parsing through ColorParser and a copying enumerator all use the same
 * row-major order, so flat index k is row k / 3 and column k % 3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// 3×3 形式の単精度浮動小数点数の行列を表す構造体です。
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 1, Size = 36)]
public struct Matrix3x3 :
	IEquatable<Matrix3x3>,
	IEnumerable<float>,
	IEnumerable,
	IColorAdd<Matrix3x3, float>,
	INamedTuple<Matrix3x3, float>,
	IColorChannels<float>,
	IBounded2,
	ISpanSearcher<float>,
	ITuple,
	IAddOps<Matrix3x3, float>,
	IParser<Matrix3x3, float>,
	IParsable<Matrix3x3>,
	ISpanParsable<Matrix3x3>
{
	#region 公開フィールド

	/// <summary>
	/// 1 行目の値を、<see cref="Vector3"/> として取得または設定します。
	/// </summary>
	[FieldOffset(0 * 4)]
	public Vector3 Row1;

	/// <summary>
	/// 1 行目の 1 列目の値を取得または設定します。
	/// </summary>
	[FieldOffset(0 * 4)]
	public float M11;

	/// <summary>
	/// 1 列目の値を取得します。
	/// </summary>
	[FieldOffset(0 * 4)]
	public readonly PackedVector3 Column1;

	/// <summary>
	/// 1 行目の 2 列目の値を取得または設定します。
	/// </summary>
	[FieldOffset(1 * 4)]
	public float M12;

	/// <summary>
	/// 2 列目の値を取得します。
	/// </summary>
	[FieldOffset(1 * 4)]
	public readonly PackedVector3 Column2;

	/// <summary>
	/// 1 行目の 3 列目の値を取得または設定します。
	/// </summary>
	[FieldOffset(2 * 4)]
	public float M13;

	/// <summary>
	/// 3 列目の値を取得します。
	/// </summary>
	[FieldOffset(2 * 4)]
	public readonly PackedVector3 Column3;

	/// <summary>
	/// 2 行目の値を、<see cref="Vector3"/> として取得または設定します。
	/// </summary>
	[FieldOffset(3 * 4)]
	public Vector3 Row2;

	/// <summary>
	/// 2 行目の 1 列目の値を取得または設定します。
	/// </summary>
	[FieldOffset(3 * 4)]
	public float M21;

	/// <summary>
	/// 2 行目の 2 列目の値を取得または設定します。
	/// </summary>
	[FieldOffset(4 * 4)]
	public float M22;

	/// <summary>
	/// 2 行目の 3 列目の値を取得または設定します。
	/// </summary>
	[FieldOffset(5 * 4)]
	public float M23;

	/// <summary>
	/// 3 行目の値を、<see cref="Vector3"/> として取得または設定します。
	/// </summary>
	[FieldOffset(6 * 4)]
	public Vector3 Row3;

	/// <summary>
	/// 3 行目の 1 列目の値を取得または設定します。
	/// </summary>
	[FieldOffset(6 * 4)]
	public float M31;

	/// <summary>
	/// 3 行目の 2 列目の値を取得または設定します。
	/// </summary>
	[FieldOffset(7 * 4)]
	public float M32;

	/// <summary>
	/// 3 行目の 3 列目の値を取得または設定します。
	/// </summary>
	[FieldOffset(8 * 4)]
	public float M33;

	#endregion
	#region コンストラクター

	/// <summary>
	/// 各要素の値を指定して、新しいインスタンスを初期化します。
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public Matrix3x3(float m11, float m12, float m13, float m21, float m22, float m23, float m31, float m32, float m33)
	{
		// Every view overlaps the M fields, so SkipInit marks the Row and Column fields as
		// assigned without writing them; the nine element writes below cover all 36 bytes, after
		// which every view reads the new values.
		Unsafe.SkipInit(out Row1);
		Unsafe.SkipInit(out Row2);
		Unsafe.SkipInit(out Row3);
		Unsafe.SkipInit(out Column1);
		Unsafe.SkipInit(out Column2);
		Unsafe.SkipInit(out Column3);
		M11 = m11;
		M12 = m12;
		M13 = m13;
		M21 = m21;
		M22 = m22;
		M23 = m23;
		M31 = m31;
		M32 = m32;
		M33 = m33;
	}

	/// <summary>
	/// 各行の値を <see cref="Vector3"/> で指定して、新しいインスタンスを初期化します。
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public Matrix3x3(Vector3 row1, Vector3 row2, Vector3 row3)
	{
		// Here the three Row writes cover all 36 bytes, because Row2 starts at byte 12 and Row3 at
		// byte 24, so the element and column views are only marked as assigned.
		Unsafe.SkipInit(out M11);
		Unsafe.SkipInit(out M12);
		Unsafe.SkipInit(out M13);
		Unsafe.SkipInit(out M21);
		Unsafe.SkipInit(out M22);
		Unsafe.SkipInit(out M23);
		Unsafe.SkipInit(out M31);
		Unsafe.SkipInit(out M32);
		Unsafe.SkipInit(out M33);
		Unsafe.SkipInit(out Column1);
		Unsafe.SkipInit(out Column2);
		Unsafe.SkipInit(out Column3);
		Row1 = row1;
		Row2 = row2;
		Row3 = row3;
	}

	/// <summary>
	/// 各行の値をタプルで指定して、新しいインスタンスを初期化します。
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public Matrix3x3((float, float, float) row1, (float, float, float) row2, (float, float, float) row3)
	{
		// Each tuple is one row, and its Item1 to Item3 fill columns 1 to 3.
		Unsafe.SkipInit(out Row1);
		Unsafe.SkipInit(out Row2);
		Unsafe.SkipInit(out Row3);
		Unsafe.SkipInit(out Column1);
		Unsafe.SkipInit(out Column2);
		Unsafe.SkipInit(out Column3);
		M11 = row1.Item1;
		M12 = row1.Item2;
		M13 = row1.Item3;
		M21 = row2.Item1;
		M22 = row2.Item2;
		M23 = row2.Item3;
		M31 = row3.Item1;
		M32 = row3.Item2;
		M33 = row3.Item3;
	}

	#endregion
	#region インデクサー

	/// <summary>
	/// 行優先の順序で指定したインデックスに配置されている要素への参照を取得します。
	/// </summary>
	/// <param name="index"><b>0</b> から <b>8</b> までの値。</param>
	[UnscopedRef]
	public ref float this[int index]
	{
		// Returns a reference found by offset from M11 with no range check, so index must stay
		// within 0 to 8; index 5 lands 20 bytes in, on M23, and writes through the reference
		// change the matrix.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => ref Unsafe.Add(ref M11, index);
	}

	/// <inheritdoc/>
	object? ITuple.this[int index] => index < 9 ? (object)Unsafe.Add(ref M11, index) : null;

	#endregion
	#region 公開プロパティ

	/// <summary>
	/// (1, 1) 成分の余因子を取得します。
	/// </summary>
	public float Cofactor11
	{
		// Each cofactor is the determinant of the 2×2 minor left after deleting row i and column
		// j, negated when i + j is odd; here that minor is M22 M23 over M32 M33.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => (M22 * M33) - (M23 * M32);
	}

	/// <summary>
	/// (1, 2) 成分の余因子を取得します。
	/// </summary>
	public float Cofactor12
	{
		// Negated because 1 + 2 is odd; for rows (1, 2, 3), (4, 5, 6), (7, 8, 10) it is -((4·10) -
		// (6·7)) = 2.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => -((M21 * M33) - (M23 * M31));
	}

	/// <summary>
	/// (1, 3) 成分の余因子を取得します。
	/// </summary>
	public float Cofactor13
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => (M21 * M32) - (M22 * M31);
	}

	/// <summary>
	/// (2, 1) 成分の余因子を取得します。
	/// </summary>
	public float Cofactor21
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => -((M12 * M33) - (M13 * M32));
	}

	/// <summary>
	/// (2, 2) 成分の余因子を取得します。
	/// </summary>
	public float Cofactor22
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => (M11 * M33) - (M13 * M31);
	}

	/// <summary>
	/// (2, 3) 成分の余因子を取得します。
	/// </summary>
	public float Cofactor23
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => -((M11 * M32) - (M12 * M31));
	}

	/// <summary>
	/// (3, 1) 成分の余因子を取得します。
	/// </summary>
	public float Cofactor31
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => (M12 * M23) - (M13 * M22);
	}

	/// <summary>
	/// (3, 2) 成分の余因子を取得します。
	/// </summary>
	public float Cofactor32
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => -((M11 * M23) - (M13 * M21));
	}

	/// <summary>
	/// (3, 3) 成分の余因子を取得します。
	/// </summary>
	public float Cofactor33
	{
		// Cofactor31, Cofactor32 and this value form the third column of Adjugate.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => (M11 * M22) - (M12 * M21);
	}

	/// <summary>
	/// 行列式の値を取得します。
	/// </summary>
	public float Determinant
	{
		// Expands along the first row as M11·Cofactor11 + M12·Cofactor12 + M13·Cofactor13, with
		// the signs written out; rows (1, 2, 3), (4, 5, 6), (7, 8, 10) give 1·2 - 2·(-2) + 3·(-3)
		// = -3.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => (M11 * ((M22 * M33) - (M23 * M32)))
			  - (M12 * ((M21 * M33) - (M23 * M31)))
			  + (M13 * ((M21 * M32) - (M22 * M31)));
	}

	/// <summary>
	/// 転置行列を取得します。
	/// </summary>
	public Matrix3x3 Transposed
	{
		// Passes the columns as the new rows, so element (i, j) moves to (j, i).
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => new(M11, M21, M31, M12, M22, M32, M13, M23, M33);
	}

	/// <summary>
	/// 余因子行列を取得します。
	/// </summary>
	public Matrix3x3 Adjugate
	{
		// Passes the cofactors column by column, which transposes the cofactor matrix, so row 1 of
		// the result is Cofactor11, Cofactor21, Cofactor31.
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get => new(Cofactor11, Cofactor21, Cofactor31, Cofactor12, Cofactor22, Cofactor32, Cofactor13, Cofactor23, Cofactor33);
	}

	/// <summary>
	/// 逆行列を取得します。行列式が 0 の場合は既定値を返します。
	/// </summary>
	public Matrix3x3 Inverse
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get
		{
			// For a diagonal of 2, 3, 4 the determinant is 24 and the adjugate is diagonal 12, 8,
			// 6, so the inverse is diagonal 0.5, 0.333…, 0.25.
			var determinant = Determinant;
			if (determinant != 0f)
				return Scale(Adjugate, 1f / determinant);

			// A singular matrix yields the all-zero matrix instead of an exception; callers that
			// must tell the two apart test Determinant first.
			return default;
		}
	}

	/// <summary>
	/// 要素の数を取得します。
	/// </summary>
	public static int ElementCount => 9;

	#endregion
	#region 公開メソッド

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 Add(Matrix3x3 left, Matrix3x3 right) => new(left.Row1 + right.Row1, left.Row2 + right.Row2, left.Row3 + right.Row3);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 Subtract(Matrix3x3 left, Matrix3x3 right) => new(left.Row1 - right.Row1, left.Row2 - right.Row2, left.Row3 - right.Row3);

	/// <summary>
	/// Divides element by element; this is not multiplication by an inverse, and a zero element in
	/// right gives an IEEE infinity or NaN in that place.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 Divide(Matrix3x3 left, Matrix3x3 right) => new(left.Row1 / right.Row1, left.Row2 / right.Row2, left.Row3 / right.Row3);

	/// <summary>
	/// Forms the product left × right, so operand order matters: entry (i, j) is the dot product of
	/// row i of left with column j of right.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 Multiply(Matrix3x3 left, Matrix3x3 right)
	{
		// Columns are strided in memory, so each one is copied into a contiguous Vector3 before
		// Dot uses it.
		var column1 = PackedVector3.ToVector(right.Column1);
		var column2 = PackedVector3.ToVector(right.Column2);
		var column3 = PackedVector3.ToVector(right.Column3);

		return new(
			Vector3.Dot(left.Row1, column1), Vector3.Dot(left.Row1, column2), Vector3.Dot(left.Row1, column3),
			Vector3.Dot(left.Row2, column1), Vector3.Dot(left.Row2, column2), Vector3.Dot(left.Row2, column3),
			Vector3.Dot(left.Row3, column1), Vector3.Dot(left.Row3, column2), Vector3.Dot(left.Row3, column3)
		);
	}

	/// <summary>
	/// Treats right as a column vector, with one dot product per row of left.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Vector3 TransformVector(Matrix3x3 left, Vector3 right)
		=> new
		(
			Vector3.Dot(left.Row1, right),
			Vector3.Dot(left.Row2, right),
			Vector3.Dot(left.Row3, right)
		);

	/// <summary>
	/// Treats left as a row vector, with one dot product per column, which gives the same result as
	/// TransformVector on the transposed matrix.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Vector3 TransformRowVector(Vector3 left, Matrix3x3 right)
		=> new
		(
			Vector3.Dot(left, PackedVector3.ToVector(right.Column1)),
			Vector3.Dot(left, PackedVector3.ToVector(right.Column2)),
			Vector3.Dot(left, PackedVector3.ToVector(right.Column3))
		);

	/// <summary>
	/// The point is extended to (x, y, 1), so M13 and M23 act as the translation; row 3 is never
	/// read, so no perspective divide takes place.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Vector2 TransformPoint(Matrix3x3 left, Vector2 right)
	{
		// With rows (1, 0, 5), (0, 1, 7), (0, 0, 1), the point (1, 2) becomes (6, 9).
		var intermediate = new Vector3(right, 1f);
		return new(Vector3.Dot(left.Row1, intermediate), Vector3.Dot(left.Row2, intermediate));
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static GenericPoint<float> TransformFloatPoint(Matrix3x3 left, GenericPoint<float> right)
	{
		var intermediate = new Vector3(right.X, right.Y, 1f);
		return new(Vector3.Dot(left.Row1, intermediate), Vector3.Dot(left.Row2, intermediate));
	}

	/// <summary>
	/// The int coordinates are converted to float, and the casts truncate the results toward zero,
	/// so 2.9 becomes 2 and -2.9 becomes -2.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static GenericPoint<int> TransformIntPoint(Matrix3x3 left, GenericPoint<int> right)
	{
		var intermediate = new Vector3(right.X, right.Y, 1f);
		return new((int)Vector3.Dot(left.Row1, intermediate), (int)Vector3.Dot(left.Row2, intermediate));
	}

	/// <summary>
	/// Row-vector counterpart of TransformPoint: the translation comes from M31 and M32 and the
	/// third column is ignored, so the result equals TransformPoint(right.Transposed, left).
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Vector2 TransformPointRow(Vector2 left, Matrix3x3 right)
		=> new(
			(left.X * right.M11) + (left.Y * right.M21) + right.M31,
			(left.X * right.M12) + (left.Y * right.M22) + right.M32
		);

	/// <summary>
	/// The scalar is broadcast into a Vector3, so one vector add per row adds right to every
	/// element.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 AddScalar(Matrix3x3 left, float right)
	{
		Vector3 intermediate = new(right);
		return new(left.Row1 + intermediate, left.Row2 + intermediate, left.Row3 + intermediate);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 SubtractScalar(Matrix3x3 left, float right)
	{
		Vector3 intermediate = new(right);
		return new(left.Row1 - intermediate, left.Row2 - intermediate, left.Row3 - intermediate);
	}

	/// <summary>
	/// Subtracts each element from left: with left = 10, an element of 3 becomes 7.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 SubtractFromScalar(float left, Matrix3x3 right)
	{
		Vector3 intermediate = new(left);
		return new(intermediate - right.Row1, intermediate - right.Row2, intermediate - right.Row3);
	}

	/// <summary>
	/// Multiplies every element by right; Inverse calls this with the reciprocal of the
	/// determinant.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 Scale(Matrix3x3 left, float right) => new(left.Row1 * right, left.Row2 * right, left.Row3 * right);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 DivideScalar(Matrix3x3 left, float right) => new(left.Row1 / right, left.Row2 / right, left.Row3 / right);

	/// <summary>
	/// Divides left by each element: with left = 1, an element of 4 becomes 0.25.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 DivideScalarBy(float left, Matrix3x3 right)
	{
		Vector3 intermediate = new(left);
		return new(intermediate / right.Row1, intermediate / right.Row2, intermediate / right.Row3);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 Negate(Matrix3x3 value) => new(-value.Row1, -value.Row2, -value.Row3);

	/// <summary>
	/// Returns the all-zero matrix for a singular input, as Inverse does.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 Invert(Matrix3x3 value) => value.Inverse;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 Transpose(Matrix3x3 value) => value.Transposed;

	/// <inheritdoc/>
	public IEnumerator<float> GetEnumerator() => new MatrixEnumerator(in this);

	/// <inheritdoc/>
	IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

	/// <inheritdoc/>
	public override string ToString()
		=> CollectionExtensions.FormatAsTable<Matrix3x3, float>(this, 3, 3, null, null, '.', ", ", "\r\n", ' ');

	/// <inheritdoc/>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool Equals(Matrix3x3 other)
		=> Row1 == other.Row1 && Row2 == other.Row2 && Row3 == other.Row3;

	/// <inheritdoc/>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override bool Equals(object? obj)
		=> obj is Matrix3x3 other && Equals(other);

	/// <inheritdoc/>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public override int GetHashCode()
		=> HashCode.Combine(Row1, Row2, Row3);

	#endregion
	#region 比較

	/// <summary>
	/// Compares floats exactly, so NaN never matches and a matrix holding NaN is not equal to
	/// itself, while 0 and -0 compare equal.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsEqual(Matrix3x3 left, Matrix3x3 right)
		=> left.Row1 == right.Row1 && left.Row2 == right.Row2 && left.Row3 == right.Row3;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsNotEqual(Matrix3x3 left, Matrix3x3 right)
		=> left.Row1 != right.Row1 || left.Row2 != right.Row2 || left.Row3 != right.Row3;

	/// <summary>
	/// True only when all nine elements equal right, so a NaN right always gives false.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool AllComponentsEqual(Matrix3x3 left, float right)
		=> left.M11 == right
		&& left.M12 == right
		&& left.M13 == right
		&& left.M21 == right
		&& left.M22 == right
		&& left.M23 == right
		&& left.M31 == right
		&& left.M32 == right
		&& left.M33 == right;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool AnyComponentNotEqual(Matrix3x3 left, float right)
		=> left.M11 != right
		|| left.M12 != right
		|| left.M13 != right
		|| left.M21 != right
		|| left.M22 != right
		|| left.M23 != right
		|| left.M31 != right
		|| left.M32 != right
		|| left.M33 != right;

	#endregion
	#region 変換

	/// <summary>
	/// Each Vector3 becomes a row, not a column.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 FromVectorTuple((Vector3, Vector3, Vector3) value)
		=> new(value.Item1, value.Item2, value.Item3);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static (Vector3, Vector3, Vector3) ToVectorTuple(Matrix3x3 value)
		=> (value.Row1, value.Row2, value.Row3);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 FromNestedTuple(((float, float, float), (float, float, float), (float, float, float)) value)
		=> new(value.Item1, value.Item2, value.Item3);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static ((float, float, float), (float, float, float), (float, float, float)) ToNestedTuple(Matrix3x3 value)
		=> ((value.M11, value.M12, value.M13), (value.M21, value.M22, value.M23), (value.M31, value.M32, value.M33));

	/// <summary>
	/// The items are read in row-major order, so Item4 to Item6 form row 2.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static Matrix3x3 FromFlatTuple((float, float, float, float, float, float, float, float, float) value)
		=> new(value.Item1, value.Item2, value.Item3, value.Item4, value.Item5, value.Item6,
		value.Item7, value.Item8, value.Item9);

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static (float, float, float, float, float, float, float, float, float) ToFlatTuple(Matrix3x3 value)
		=> (value.M11, value.M12, value.M13, value.M21, value.M22, value.M23, value.M31, value.M32, value.M33);

	/// <summary>
	/// 行優先の順序で並んだ値のスパンから行列を作成します。
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool TryFromSpan(ReadOnlySpan<float> values, out Matrix3x3 result)
	{
		// result gets the default value first so that it is assigned on the failure path too.
		result = default;
		// Fewer than nine values fail; values after the ninth are ignored.
		if (values.Length < 9)
			return false;

		result = new(values[0], values[1], values[2], values[3], values[4], values[5], values[6], values[7], values[8]);
		return true;
	}

	/// <summary>
	/// 要素を行優先の順序でスパンに書き込みます。
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public bool TryCopyTo(Span<float> destination, out int written)
	{
		// On failure written stays 0 and destination is not changed.
		written = 0;
		if (destination.Length < 9)
			return false;

		destination[0] = M11;
		destination[1] = M12;
		destination[2] = M13;
		destination[3] = M21;
		destination[4] = M22;
		destination[5] = M23;
		destination[6] = M31;
		destination[7] = M32;
		destination[8] = M33;
		written = 9;
		return true;
	}

	#endregion
	#region 解析

	/// <summary>
	/// Failure returns the default matrix instead of throwing, so invalid text and text for an
	/// all-zero matrix give the same value; TryParse tells them apart.
	/// </summary>
	public static Matrix3x3 Parse(string s, IFormatProvider? provider = null)
	{
		if (!ColorParser.TryParseDelimited<Matrix3x3, float>(s.AsSpan(), out var result, ",", provider, default, default, default, 0f))
			return default;

		return result;
	}

	/// <summary>
	/// AsSpan turns a null string into an empty span before the shared delimited parser runs with a
	/// comma as its delimiter argument.
	/// </summary>
	public static bool TryParse(string? s, IFormatProvider? provider, out Matrix3x3 result)
		=> ColorParser.TryParseDelimited<Matrix3x3, float>(s.AsSpan(), out result, ",", provider, default, default, default, 0f);

	public static Matrix3x3 ParseSpan(ReadOnlySpan<char> s, IFormatProvider? provider = null)
	{
		if (!ColorParser.TryParseDelimited<Matrix3x3, float>(s, out var result, ",", provider, default, default, default, 0f))
			return default;

		return result;
	}

	public static bool TryParseSpan(ReadOnlySpan<char> s, IFormatProvider? provider, out Matrix3x3 result)
		=> ColorParser.TryParseDelimited<Matrix3x3, float>(s, out result, ",", provider, default, default, default, 0f);

	/// <summary>
	/// Routes to the span methods, so generic callers also get the default matrix on failure.
	/// </summary>
	static Matrix3x3 ISpanParsable<Matrix3x3>.Parse(ReadOnlySpan<char> s, IFormatProvider? provider)
		=> ParseSpan(s, provider);

	static bool ISpanParsable<Matrix3x3>.TryParse(ReadOnlySpan<char> s, IFormatProvider? provider, out Matrix3x3 result)
		=> TryParseSpan(s, provider, out result);

	#endregion
	#region ローカルの構造体の定義

	/// <summary>
	/// 行列の 1 列分の値を、行の間隔で配置して表す構造体です。
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 1, Size = 28)]
	public struct PackedVector3 : IEquatable<PackedVector3>
	{
		/// <summary>
		/// 1 行目の値を取得または設定します。
		/// </summary>
		[FieldOffset(12 * 0)]
		public float X;

		/// <summary>
		/// 2 行目の値を取得または設定します。
		/// </summary>
		[FieldOffset(12 * 1)]
		public float Y;

		/// <summary>
		/// 3 行目の値を取得または設定します。
		/// </summary>
		[FieldOffset(12 * 2)]
		public float Z;

		/// <summary>
		/// ローカルの構造体の新しいインスタンスを初期化します。
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public PackedVector3(float x, float y, float z)
		{
			// The fields sit 12 bytes apart, which is one row's width, so inside a Matrix3x3 a
			// value at offset 4 reads M12, M22 and M32, and Size 28 lets Column3 at offset 8 end
			// exactly at byte 36.
			X = x;
			Y = y;
			Z = z;
		}

		/// <inheritdoc/>
		public override string ToString() => $"({X}, {Y}, {Z})";

		/// <inheritdoc/>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool Equals(PackedVector3 other)
			=> X == other.X && Y == other.Y && Z == other.Z;

		/// <inheritdoc/>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public override bool Equals(object? obj)
			=> obj is PackedVector3 other && Equals(other);

		/// <inheritdoc/>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public override int GetHashCode() => HashCode.Combine(X, Y, Z);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsEqual(PackedVector3 left, PackedVector3 right)
			=> left.X == right.X && left.Y == right.Y && left.Z == right.Z;

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsNotEqual(PackedVector3 left, PackedVector3 right)
			=> left.X != right.X || left.Y != right.Y || left.Z != right.Z;

		/// <summary>
		/// Builds a standalone value; the matrix's Column fields are readonly, so a column cannot
		/// be written back through them.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static PackedVector3 FromVector(Vector3 value)
			=> new(value.X, value.Y, value.Z);

		/// <summary>
		/// Copies the strided X, Y and Z into a contiguous Vector3, which Multiply and
		/// TransformRowVector pass to Dot.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static Vector3 ToVector(PackedVector3 value)
			=> new(value.X, value.Y, value.Z);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static PackedVector3 FromTuple((float, float, float) value)
			=> new(value.Item1, value.Item2, value.Item3);

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static (float, float, float) ToTuple(PackedVector3 value)
			=> (value.X, value.Y, value.Z);
	}

	/// <summary>
	/// 行列の要素を行優先の順序で列挙する構造体です。
	/// </summary>
	private struct MatrixEnumerator : IEnumerator<float>, IEnumerator, IDisposable
	{
		/// <summary>
		/// Holds its own copy of the matrix, so changes made to the source after GetEnumerator do
		/// not appear during enumeration.
		/// </summary>
		private readonly Matrix3x3 _matrix;
		/// <summary>
		/// MoveNext tests the old value against 9 and then increments it, so the first nine calls
		/// return true and leave it at 1 through 9.
		/// </summary>
		private int _position;

		public MatrixEnumerator(in Matrix3x3 matrix)
		{
			_matrix = matrix;
			_position = 0;
		}

		/// <inheritdoc/>
		public float Current
		{
			// Reads one index behind _position because of the post-increment, so it is valid only
			// after MoveNext has returned true.
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get => _matrix[_position - 1];
		}

		/// <inheritdoc/>
		object IEnumerator.Current => Current;

		/// <inheritdoc/>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void Dispose()
		{
		}

		/// <inheritdoc/>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool MoveNext() => _position++ < 9;

		/// <inheritdoc/>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void Reset() => _position = 0;
	}

	#endregion

	#region Interface members under the names this version gives them
	/// <summary>
	/// Agrees with the ITuple indexer, which returns null for index 9 and above.
	/// </summary>
	int ITuple.Length => 9;
	/// <summary>
	/// Forwards to TryFromSpan; despite its name, the parameter holds floats in row-major order.
	/// </summary>
	static bool IParser<Matrix3x3, float>.TryFromSpan(ReadOnlySpan<float> text, out Matrix3x3 result) => TryFromSpan(text, out result);
	/// <summary>
	/// Forwards to TryCopyTo, so index receives the count written: 9 on success and 0 on failure.
	/// </summary>
	bool ISpanSearcher<float>.TryCopyTo(Span<float> span, out int index) => TryCopyTo(span, out index);
	#endregion
}
