/*
 * Wraps one private CTaxControl and forwards each property to it, converting money between decimal
 * and double at the boundary. DataFilename must be set before TaxAmount or HasTax, since both
 * reach Taxes, which stays null until a file loads. Inputs not exposed here keep their CTaxControl
 * defaults: PayDate today, CompanyZip and YTDTax zero, and StateFilingStatus following
 * FilingStatus.
 */
namespace TaxControls
{
   /// <summary>
   /// CTaxControl with decimal amounts, for callers that keep money in decimals.
   /// </summary>
   public class DTaxControl
   {
      private CTaxControl _tc = new CTaxControl();

      public string DataFilename
      {
         get { return _tc.DataFilename; }
         // A fresh Taxes is built and replaces the old one only after Read returns, so a file that
         // fails to load leaves the previous taxes in place.
         set { _tc.DataFilename = value; }
      }

      public Taxes Taxes
      {
         get { return _tc.Taxes; }
      }

      public string SelectedTax
      {
         get { return _tc.SelectedTax; }
         set { _tc.SelectedTax = value; }
      }

      public bool Supplemental
      {
         get { return _tc.Supplemental; }
         set { _tc.Supplemental = value; }
      }

      public int PayPeriodsPerYear
      {
         get { return _tc.PayPeriodsPerYear; }
         set { _tc.PayPeriodsPerYear = value; }
      }

      public decimal Earnings
      {
         get { return (decimal)_tc.Earnings; }
         // The decimal is stored as the nearest double, and the getter converts that double back.
         set { _tc.Earnings = (double)value; }
      }

      public decimal YTDEarnings
      {
         get { return (decimal)_tc.YTDEarnings; }
         set { _tc.YTDEarnings = (double)value; }
      }

      public int Exemptions
      {
         get { return _tc.Exemptions; }
         set { _tc.Exemptions = value; }
      }

      public int StateExemptions
      {
         get { return _tc.StateExemptions; }
         set { _tc.StateExemptions = value; }
      }

      public FilingStatus FilingStatus
      {
         get { return _tc.FilingStatus; }
         set { _tc.FilingStatus = value; }
      }

      public bool RoundWhenOptional
      {
         get { return _tc.RoundWhenOptional; }
         set { _tc.RoundWhenOptional = value; }
      }

      public decimal Miscellaneous
      {
         get { return (decimal)_tc.Miscellaneous; }
         set { _tc.Miscellaneous = (double)value; }
      }

      public decimal Auxiliary
      {
         get { return (decimal)_tc.Auxiliary; }
         set { _tc.Auxiliary = (double)value; }
      }

      public decimal UnemploymentRate
      {
         get { return (decimal)_tc.UnemploymentRate; }
         set { _tc.UnemploymentRate = (double)value; }
      }

      public decimal TaxAmount()
      {
         // Any whole-dollar rounding already happened in double. A PayPeriodsPerYear of 0 gives an
         // infinite or NaN double, which the decimal conversion rejects with OverflowException.
         return (decimal)_tc.TaxAmount();
      }

      public bool HasTax(string name)
      {
         return _tc.Taxes.Contains(name);
      }
   }

}
