/*
 * Loads a copy of demo.tax with a custom Scheme table beside it, then checks several things: how
 * TaxAmount divides and rounds, how filing status reaches formulas, what the table supplies, and
 * what each Operator computes. Each Load makes its own file pair, so demo.tax itself is never
 * modified.
 */
using System;
using System.IO;
using Xunit;

// TaxStore caches loaded files in one unsynchronised dictionary, as the single-threaded Demo uses
// it, so test classes that load files must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TaxControls.Tests
{
   public class TaxControlTests
   {
      /// <summary>
      /// Required and Optional differ only in the two booleans after "O"; the first makes rounding
      /// required and the second optional. Status and FedStatus differ only in "S" versus "F".
      /// </summary>
      private const string Table = @"(test
 (""Flat"" (container """" + (employeefield + *earnings*) (amount """" * 0.1))
  ((title ""Flat tax"") (StateExemptions ""Allowances claimed"") (Miscellaneous ""Extra per period"") (Auxiliary ""Hours worked""))
  ""pub"" ""S"" #t #f #f """" ""1/1/2020"" #f """" """" """" """" ""SE tag"" ""Misc tag"" ""Aux tag"")
 (""Required"" (amount """" + 1002) #f ""pub"" ""O"" #t #t #f """" ""1/1/2020"" #f """" """" """" """")
 (""Optional"" (amount """" + 1002) #f ""pub"" ""O"" #t #f #t """" ""1/1/2020"" #f """" """" """" """")
 (""Script"" ""(* *earnings* *payperiodsperyear* 2)"" #f ""pub"" ""O"" #t #f #f """" ""1/1/2020"" #f """" """" """" """")
 (""NoElse"" (ifexp """" + (employeefield + *supplemental*) (amount """" + 120)) #f ""pub"" ""O"" #t #f #f """" ""1/1/2020"" #f """" """" """" """")
 (""Status"" (employeefield + *filingstatus*) #f ""pub"" ""S"" #t #f #f """" ""1/1/2020"" #f """" """" """" """")
 (""FedStatus"" (employeefield + *filingstatus*) #f ""pub"" ""F"" #t #f #f """" ""1/1/2020"" #f """" """" """" """"))";

      private static CTaxControl Load()
      {
         string path = Path.Combine(Path.GetTempPath(), "custom" + Guid.NewGuid().ToString("N") + ".tax");
         File.Copy("demo.tax", path);
         // The table goes beside the copy under the same name with a .scm extension, where
         // DataFilename loads it as the custom table.
         File.WriteAllText(Path.ChangeExtension(path, "scm"), Table);
         CTaxControl tc = new CTaxControl();
         tc.DataFilename = path;
         return tc;
      }

      private static double Amount(CTaxControl tc, string name)
      {
         tc.SelectedTax = name;
         return tc.TaxAmount();
      }

      [Fact]
      public void TaxAmountDividesTheAnnualFormulaAndRounds()
      {
         CTaxControl tc = Load();
         tc.Earnings = 1000;
         // 1000 a period is 12000 a year, at 10% 1200, / 12 = 100; with 4 periods, 400 / 4 is also
         // 100.
         Assert.Equal(100, Amount(tc, "Flat"), 6);
         // 1000 * 12 * 2 = 24000 a year, / 12 = 2000.
         Assert.Equal(2000, Amount(tc, "Script"), 6);
         tc.PayPeriodsPerYear = 4;
         Assert.Equal(100, Amount(tc, "Flat"), 6);
         tc.PayPeriodsPerYear = 12;
         // 1002 / 12 = 83.5, a midpoint, which is rounded away from zero to 84.
         Assert.Equal(84, Amount(tc, "Required"));
         Assert.Equal(83.5, Amount(tc, "Optional"), 6);
         tc.RoundWhenOptional = true;
         Assert.Equal(84, Amount(tc, "Optional"));
         // An if with no else branch yields 0 while its test is false.
         Assert.Equal(0, Amount(tc, "NoElse"));
         Tax noElse = tc.Taxes.Item("NoElse");
         Assert.Equal(0.0, noElse.Expression.GetSchemeValue(noElse.SetSchemeEnv(tc)));
         tc.Supplemental = true;
         // 120 a year / 12 = 10; GetSchemeValue gives the annual 120 before the division.
         Assert.Equal(10, Amount(tc, "NoElse"));
         Assert.Equal(120.0, noElse.Expression.GetSchemeValue(noElse.SetSchemeEnv(tc)));
         Assert.Throws<TaxControlException>(() => Amount(tc, "Nonesuch"));
      }

      [Fact]
      public void StateFilingStatusFollowsFilingStatusUntilSet()
      {
         CTaxControl tc = Load();
         tc.PayPeriodsPerYear = 1;
         tc.FilingStatus = FilingStatus.FilingMarried;
         Assert.Equal(FilingStatus.FilingMarried, tc.StateFilingStatus);
         // Married reads as 3. Once StateFilingStatus is set, the "S" tax sees head of household
         // as 1, while the "F" tax still sees 3.
         Assert.Equal(3, Amount(tc, "Status"));
         tc.StateFilingStatus = FilingStatus.FilingHeadOfHousehold;
         Assert.Equal(1, Amount(tc, "Status"));
         Assert.Equal(3, Amount(tc, "FedStatus"));
      }

      [Fact]
      public void CustomTableGivesTagsTitleAndInstructionLines()
      {
         Tax t = Load().Taxes.Item("flat");
         Assert.Equal(new[] { "SE tag", "Misc tag", "Aux tag" }, new[] { t.StateExemptionTag, t.MiscellaneousTag, t.AuxiliaryTag });
         Assert.Equal("Flat tax", t.Title);
         Assert.Equal("Allowances claimed", t.StateExemptionInstructions);
         Assert.Equal("Extra per period", t.MiscellaneousInstructions);
         Assert.Equal("Hours worked", t.AuxiliaryInstructions);
      }

      [Fact]
      public void OperatorRules()
      {
         Func<string, double, double, double> op = (s, a, b) => new Operator(s).Results(a, b);
         // A zero divisor gives 0 instead of throwing.
         Assert.Equal(0, op("/", 5, 0));
         Assert.Equal(2.5, op("/", 5, 2));
         Assert.Equal(new double[] { 1, 0, 1, 0, 1 }, new[] { op(">", 2, 1), op("<", 2, 1), op("=", 2, 2), op("and", 1, 0), op("or", 0, 3) });
         Assert.Equal(new double[] { 1, 2 }, new[] { op("min", 1, 2), op("max", 1, 2) });
         // 5.5 is 2.5 plus the whole part of 3.9.
         Assert.Equal(5.5, op("int", 2.5, 3.9));
         // 1 matches 7 mod 3 on the whole parts, and a zero divisor throws.
         Assert.Equal(1, op("mod", 7.9, 3.2));
         Assert.Throws<DivideByZeroException>(() => op("mod", 1, 0));
         // An unknown operator name adds: 2 + 3 = 5.
         Assert.Equal(5, op("unknown", 2, 3));
      }
   }
}
