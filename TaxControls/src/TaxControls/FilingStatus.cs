/*
 * Public filing-status codes, with -1 for Null.
 */
namespace TaxControls
{
	public enum FilingStatus
	{
		Null = -1,
		FilingSingle = 0,
		FilingHeadOfHousehold = 1,
		/// <summary>
		/// These have no explicit values, so they continue from 1 as 2, 3, 4 and 5.
		/// </summary>
		FilingWidow, FilingMarried, FilingSeparate, FilingBothEmployed
	};
}
