/*
 * Expression node whose value is that of another tax, named by _reference. The numeric path looks
 * that tax up in the control's Taxes and runs its full Value calculation; the Scheme path asks the
 * interpreter to compute it by name.
 */
using System.IO;

namespace TaxControls
{
	internal class ReferenceExpression : Expression
	{
		private string _name;
		private string _reference;
		
		public ReferenceExpression()
		{
		}

		public ReferenceExpression(string r)
		{
			_reference = r;
		}
	
		public ReferenceExpression(string name,Operator op,string r)
		{
			_name = name;
			_op = op;
			_reference = r;
		}

		/// <summary>
		/// Stream order is name string, Int32 operator, reference string.
		/// </summary>
		public override void Read(BinaryReader b)
		{
			_name = Util.GetString(b); 
			_op = new Operator();
			_op.Read(b);
			_reference = Util.GetString(b);
		}

		public override double GetValue(CTaxControl tc,Tax pTax)
		{
			Taxes taxes = tc.Taxes;
			Tax reftax = taxes.Item(_reference);
			return reftax.Value(tc);
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

        public override object GetSchemeValue(CLRScheme.Scheme sc)
        {
            return sc.EvalString("(compute \"" + _reference + "\")");
        }

    }
}
