/// <summary>
/// Names the arithmetic, comparison, logical, min/max, integer-conversion and modulus operations.
/// </summary>
internal enum opcode
{
	plus, minus, times, dividedby, greaterthan, lessthan, equals,
	logicaland, logicalor, lesserof, greaterof, makeinteger, modulus
}
