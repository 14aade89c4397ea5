/*
 * Loads demo.tax through DTaxControl and checks a 3000-a-month paycheck against federal,
 * California, Texas and Denver taxes. SelectedTax switches on the one control, so every input set
 * earlier carries over.
 */
using Xunit;

namespace TaxControls.Tests
{
   public class DemoDataTests
   {
      private static decimal Amount(DTaxControl tc, string name)
      {
         tc.SelectedTax = name;
         // Cents rounding is for comparison only; TaxAmount returns the plain division unless the
         // tax rounds.
         return decimal.Round(tc.TaxAmount(), 2);
      }

      /// <summary>
      /// Sets the inputs in the order Demo.Compute_Click does: federal first, then the state's
      /// inputs over them on the same control.
      /// </summary>
      [Fact]
      public void DemoTaxFileComputesAPaycheck()
      {
         DTaxControl tc = new DTaxControl();
         tc.DataFilename = "demo.tax";
         tc.UnemploymentRate = 0.05M;
         tc.PayPeriodsPerYear = 12;
         tc.Earnings = 3000M;
         tc.Exemptions = 2000;
         tc.FilingStatus = FilingStatus.FilingSingle;
         // (36000 - 8600 - 18325) * 12% + 1192.50 - 2000 credit = 281.50 a year.
         Assert.Equal(23.46M, Amount(tc, "Federal Income Tax"));
         // 281.50 / 12 = 23.458 rounds to 23.46, while 186.00 and 43.50 are 6.2% and 1.45% of
         // 3000.
         Assert.Equal(186.00M, Amount(tc, "FICA SS"));
         Assert.Equal(43.50M, Amount(tc, "FICA Med"));
         Assert.Equal(2747.04M, tc.Earnings - 23.46M - 186.00M - 43.50M);

         // (36000 - 5540 - 26264) * 4.4% + 455.94 = 640.564 a year.
         Assert.Equal(53.38M, Amount(tc, "CA"));
         // 640.564 / 12 = 53.38; the SDI's 36.00 is 1.2% of 3000.
         Assert.Equal(36.00M, Amount(tc, "CA SDI"));
         Assert.Equal("California income tax", tc.Taxes.Item("CA").Title);

         Assert.True(tc.Taxes.Item("TX").Discontinued);
         Assert.Equal(0M, Amount(tc, "TX"));
         // 150.00 is the 0.05 UnemploymentRate applied to 3000.
         Assert.Equal(150.00M, Amount(tc, "TX Unemployment"));
         Assert.Equal(48, tc.Taxes.FromState("TX Unemployment"));

         Assert.True(tc.HasTax("CO Denver Employer"));
         Assert.Equal(5.75M, Amount(tc, "CO Denver"));
         Assert.Equal(4.00M, Amount(tc, "CO Denver Employer"));
      }
   }
}
