/*
 * Wraps one binary operation code and applies it to two operands, as doubles through Results or as
 * decimals through DResults. The code comes from a plus default, a given opcode, a symbol or word
 * parsed by string2op, or an Int32 read from a stream. Comparisons and logical operations yield 1
 * for true and 0 for false, and the logical ones treat any nonzero operand as true.
 */
using System.IO;


internal class Operator
{
	private opcode  _operator;

	public Operator()
	{
		_operator = opcode.plus;
	}

	public Operator(opcode o)
	{
		_operator = o;
	}

	public Operator(string op)
	{
		_operator = string2op(op);
	}

	/// <summary>
	/// Matching is exact and case-sensitive; both "=" and "equal" give equals, and any unrecognised
	/// text, null included, falls back to plus.
	/// </summary>
	private opcode string2op(string s)
	{
		if(s == "+")
		{
			return opcode.plus;
		}
		else if(s == "-")
		{
			return opcode.minus;
		}
		else if(s == "*")
		{
			return opcode.times;
		}
		else if(s == "/")
		{
			return opcode.dividedby;
		}
		else if(s == ">")
		{
			return opcode.greaterthan;
		}
		else if(s == "<")
		{
			return opcode.lessthan;
		}
		else if(s == "=")
		{
			return opcode.equals;
		}
		else if(s == "equal")
		{
			return opcode.equals;
		}
		else if(s == "and")
		{
			return opcode.logicaland;
		}
		else if(s == "or")
		{
			return opcode.logicalor;
		}
		else if(s == "min")
		{
			return opcode.lesserof;
		}
		else if(s == "max")
		{
			return opcode.greaterof;
		}
		else if(s == "int")
		{
			return opcode.makeinteger;
		}
		else if(s == "mod")
		{
			return opcode.modulus;
		}
		else
		{
			return opcode.plus;
		}
	}

	public void Read(BinaryReader b)
	{
		// The integer is cast without a range check; a value no case handles makes Results and
		// DResults return 0.
		_operator = (opcode)b.ReadInt32();
	}

	public opcode GetOpcode()
	{
		return _operator;
	}

	public double Results(double rA,double rB)
	{
		double rC = 0;
		switch (_operator)
		{
			case opcode.plus:
				rC = rA + rB;
				break;

			case opcode.minus:
				rC = rA - rB;
				break;

			case opcode.times:
				rC = rA * rB;
				break;

			case opcode.dividedby:
				// Division by zero yields 0 instead of infinity or NaN.
				if(rB == 0)
				{
					rC = 0;
				}
				else
				{
					rC = rA / rB;
				}
				break;

			case opcode.greaterthan:
				if(rA>rB)
				{
					rC = 1.0;
				}
				else
				{
					rC = 0.0;
				}
				break;
			case opcode.lessthan:
				if(rA<rB)
				{
					rC = 1.0;
				}
				else
				{
					rC = 0.0;
				}
				break;

			case opcode.equals:
				if(rA == rB)
				{
					rC = 1.0;
				}
				else
				{
					rC = 0.0;
				}
				break;

			case opcode.logicaland:
				// For example 5 and -2 give 1, while 5 and 0 give 0.
				if((rA==0.0)||(rB==0.0))
				{
					rC = 0.0;
				}
				else
				{
					rC = 1.0;
				}
				break;

			case opcode.logicalor:
				if((rA==0.0)&&(rB==0.0))
				{
					rC = 0.0;
				}
				else
				{
					rC = 1.0;
				}
				break;
			case opcode.lesserof:
				if(rA<rB)
				{
					rC = rA;
				}
				else
				{
					rC = rB;
				}
				break;
			case opcode.greaterof:
				if(rA>rB)
				{
					rC = rA;
				}
				else
				{
					rC = rB;
				}
				break;

			case opcode.makeinteger:
				// Adds the whole part of rB to rA; the cast truncates toward zero, so 10 and 2.7
				// give 12, and 10 and -2.7 give 8.
				rC = rA + ((int)rB);
				break;


			case opcode.modulus:
				// Both operands are truncated to int first, so 7.9 mod 2.5 is computed as 7 % 2 =
				// 1 and the result has no fraction.
				rC = (int)rA % (int)rB;
				break;
		}
		return rC;
	}

	// decimal version

	public decimal DResults(decimal rA,decimal rB)
	{
		decimal rC = new decimal(0);
		switch (_operator)
		{
			case opcode.plus:
				rC = decimal.Add(rA,rB);
				break;

			case opcode.minus:
				rC = decimal.Subtract(rA,rB);
				break;

			case opcode.times:
				rC = decimal.Multiply(rA,rB);
				break;

			case opcode.dividedby:
				if(rB == new decimal(0))
				{
					rC = new decimal(0);
				}
				else
				{
					rC = decimal.Divide(rA,rB);
				}
				break;

			case opcode.greaterthan:
				if(rA>rB)
				{
					rC = new decimal(1.0);
				}
				else
				{
					rC = new decimal(0.0);
				}
				break;
			case opcode.lessthan:
				if(rA<rB)
				{
					rC = new decimal(1.0);
				}
				else
				{
					rC = new decimal(0);
				}
				break;

			case opcode.equals:
				if(rA == rB)
				{
					rC = new decimal(1);
				}
				else
				{
					rC = new decimal(0);
				}
				break;

			case opcode.logicaland:
				if((rA==new decimal(0))||(rB==new decimal(0)))
				{
					rC = new decimal(0);
				}
				else
				{
					rC = new decimal(1);
				}
				break;

			case opcode.logicalor:
				if((rA==new decimal(0))&&(rB==new decimal(0)))
				{
					rC = new decimal(0);
				}
				else
				{
					rC = new decimal(1);
				}
				break;
			case opcode.lesserof:
				if(rA<rB)
				{
					rC = rA;
				}
				else
				{
					rC = rB;
				}
				break;
			case opcode.greaterof:
				if(rA>rB)
				{
					rC = rA;
				}
				else
				{
					rC = rB;
				}
				break;

			case opcode.makeinteger:
				// Floor rounds down rather than toward zero, so 10 and -2.7 give 7 here while
				// Results gives 8.
				rC = rA + (decimal.Floor(rB));
				break;


			case opcode.modulus:
				// The decimal remainder keeps fractions: 7.5 % 2 is 1.5 here, where Results gives
				// 1.
				rC = rA % rB;
				break;
		}
		return rC;
	}

}
