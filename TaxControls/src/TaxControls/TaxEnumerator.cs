/*
 * Enumerates taxes in key order over a SortedList copy of the hashtable; a key mapped to an
 * ArrayList of versions yields the one Taxes.GetNewestBeforePayDate picks, and any other value is
 * returned as is.
 */
using System.Collections;

namespace TaxControls
{
	public class TaxEnumerator : IEnumerator
	{
		private SortedList _list;
		IDictionaryEnumerator _en;
		Taxes _taxes; 

		public TaxEnumerator(Hashtable hash,Taxes taxes)
		{
			_list = new SortedList(hash);
			_taxes = taxes;
			Reset();

		}

		public void Reset()
		{
			_en = _list.GetEnumerator();
		}

		public object Current
		{
			get
			{
				DictionaryEntry entry = (DictionaryEntry)_en.Current;
				if(entry.Value is ArrayList)
				{
					return _taxes.GetNewestBeforePayDate((ArrayList)entry.Value);
				}
				else
				{
					return entry.Value;
				}
			}
		}

		public bool MoveNext()
		{
			return _en.MoveNext();
		}
	}
}
