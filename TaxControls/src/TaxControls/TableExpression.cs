/*
 * Implements a bracket table: an input expression gives an amount, the last bracket whose base
 * does not exceed it is chosen, and the result is (amount - base) * rate + plus. The double and
 * Scheme paths run the same search; Read fills brackets and input from a stream.
 */
using System;
using System.IO;
using System.Collections;

namespace TaxControls
{
	internal struct TableEntry
	{
		public double _base;
		public double rate;
		public double plus;

		public TableEntry(double b, double r,double p)
		{
			_base = b;
			rate = r;
			plus = p;
		}
	}

	internal class TableExpression : ContainerExpression
	{
		private System.Collections.ArrayList _entries = new ArrayList();
		private ContainerExpression _container = new ContainerExpression();

		public TableExpression()
		{
		}

        public TableExpression(string name, Operator op, ArrayList a, ContainerExpression src)
        {
            _name = name;
            _op = op;
            _entries = a;
            _container = src;
        }


		public override void Read(BinaryReader b)
		{
			// table format
			// -- name:string -- name
			_name = Util.GetString(b);
			// -- operator -- int
			_op = new Operator();
			_op.Read(b);
			// -- n -- UInt16
			UInt16 n = b.ReadUInt16();
			// Base and plus are stored as Int64 fixed-point values and rate as a single float; the
			// search in GetValue expects brackets in ascending base order.
			for(int i=0;i<n;i++)
			{
				TableEntry entry;
				entry._base = ReadEntry(b);
				entry.rate = b.ReadSingle();
				entry.plus = ReadEntry(b);
				_entries.Add(entry);
			}
			// Consumes a string stored ahead of the input expression; its value is not checked.
			Util.GetString(b);
			_container.Read(b);
		}

		private double ReadEntry(BinaryReader b)
		{
			// Four implied decimal places: a stored 12345678 reads as 1234.5678.
			return (b.ReadInt64()/10000.0);
		}

		public void AddEntry(TableEntry e)
		{
			_entries.Add(e);
		}

		public ContainerExpression Input
		{
			get
			{
				return _container;
			}
			set
			{
				_container = value;
			}
		}

		public override double GetValue(CTaxControl tc,Tax pTax)
		{
			double amt;
			double value = _container.GetValue(tc,pTax);
			// With no brackets the input passes through unchanged.
			if(_entries.Count == 0)
			{
				return value;
			}
			double r =0;
			// find base
			int i;
			for(i=0;i<_entries.Count;i++)
			{
				TableEntry entry =(TableEntry)_entries[i];
				if(entry._base > value)
				{
					break;
				}
			}
			// With brackets (0, 0.1, 0) and (1000, 0.2, 100), an input of 1500 ends the loop at i
			// = 2, steps back to bracket 1 and gives 500 * 0.2 + 100 = 200. An input below the
			// first base stops at i = 0, keeps bracket 0 and gives a negative remainder.
			if(i>0)
			{
				i--;
			}
			TableEntry e= (TableEntry)_entries[i];
			r = value-e._base;
			amt = (r*e.rate) + e.plus;  
			return amt;
		}

        public override object GetSchemeValue(CLRScheme.Scheme sc)
        {
            double amt;
            // The input's Scheme value must be a boxed double for this unboxing cast.
            double value = (double)_container.GetSchemeValue(sc);

            if (_entries.Count == 0)
            {
                return CLRScheme.SchemeUtils.Num(value);
            }
            double r = 0;
            // find base
            int i;
            for (i = 0; i < _entries.Count; i++)
            {
                TableEntry entry = (TableEntry)_entries[i];
                if (entry._base > value)
                {
                    break;
                }
            }
            if (i > 0)
            {
                i--;
            }
            TableEntry e = (TableEntry)_entries[i];
            r = value - e._base;
            amt = (r * e.rate) + e.plus;
            return CLRScheme.SchemeUtils.Num(amt);
        }

	}
}
