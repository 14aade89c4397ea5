/*
 * Lists per-employee input fields such as earnings, exemptions, filing status and year-to-date
 * figures.
 */
namespace TaxControls
{
	internal enum EmployeeField
	{
		Earnings, Exemptions, StateExemptions, FilingStatus, Miscellaneous,
		YTDEarnings, Supplemental, Auxiliary, PayPeriodsPerYear,
		YTDTax, UnemploymentRate, PayPeriodsRemaining, StateFips
	};
}
