/*
 * A conditional formula node: a nonzero first child selects the second child's value, otherwise
 * the third child's value if there is one, else zero, with a matching Scheme path.
 */
using System;
using System.IO;
using System.Collections;

namespace TaxControls
{
	internal partial class IfExpression : ContainerExpression
	{
		public IfExpression()
		{
		}

		public IfExpression(string name,ArrayList a) : base(name,a)
		{
		}

		public IfExpression(string name,Operator op) : base(name,op)
		{
		}

		public IfExpression(Operator op,Expression test,Expression thenexp)
		{
			_op = op;
			_children.Add(test);
			_children.Add(thenexp);
		
		}

		public IfExpression(Operator op,Expression test,Expression thenexp,Expression elseexp)
		{
			_op = op;
			_children.Add(test);
			_children.Add(thenexp);
			_children.Add(elseexp);
		}

		public override void Read(BinaryReader b)
		{
			// The name is read only to advance the stream and is then discarded, so Name stays
			// null.
			Util.GetString(b);
			_op = new Operator();
			_op.Read(b);
			// Skips the same 16-bit value that ContainerExpression.Read skips before the child
			// count.
			b.ReadUInt16();
			ContainerRead(b);
		}

		public override double GetValue(CTaxControl tc,Tax pTax)
		{
			Expression child0 = (Expression)_children[0];
			// Children are evaluated with GetValue, not Operate, so their own operators take no
			// part here.
			double v0 = child0.GetValue(tc,pTax);
			if (v0 != 0.0)
			{
				Expression child1 = (Expression)_children[1];
				return child1.GetValue(tc,pTax);
			}
			else
			{
				if(_children.Count > 2)
				{
					Expression child2 = (Expression)_children[2];
					return child2.GetValue(tc,pTax);
				}
			}
			// A zero test with only two children gives 0.
			return 0;
		}
		public override object GetSchemeValue(CLRScheme.Scheme sc)
		{
			Expression child0 = (Expression)_children[0];
			object o0 = child0.GetSchemeValue(sc);
			// Scheme's #f and, as in GetValue, a numeric 0 take the else-branch.
			if (CLRScheme.SchemeUtils.Truth(o0) && !o0.Equals(0.0))
			{
				Expression child1 = (Expression)_children[1];
				return child1.GetSchemeValue(sc);
			}
			else
			{
				if(_children.Count > 2)
				{
					Expression child2 = (Expression)_children[2];
					return child2.GetSchemeValue(sc);
				}
			}
			return CLRScheme.SchemeUtils.Num(0.0);
		}

	}
}
