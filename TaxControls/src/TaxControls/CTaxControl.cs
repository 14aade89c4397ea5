namespace TaxControls
{
   using System;

   /// <summary>
   /// The inputs of one payroll computation and the taxes they are computed with. Amounts are per
   /// pay period; TaxAmount gives the selected tax for one period.
   /// </summary>
   public class CTaxControl
   {
      internal CLRScheme.Scheme _sc;
      private string _datafilename;
      private Taxes _taxes;
      private FilingStatus _statefilingstatus = FilingStatus.Null;

      public string SelectedTax { get; set; }
      public double Earnings { get; set; }
      public double YTDEarnings { get; set; }
      public double YTDTax { get; set; }
      public double Miscellaneous { get; set; }
      public double Auxiliary { get; set; }
      public double UnemploymentRate { get; set; }
      public int Exemptions { get; set; }
      public int StateExemptions { get; set; }
      public int PayPeriodsPerYear { get; set; } = 12;
      public int CompanyZip { get; set; }
      public bool Supplemental { get; set; }
      public bool RoundWhenOptional { get; set; }
      public DateTime PayDate { get; set; } = DateTime.Today;
      public FilingStatus FilingStatus { get; set; } = FilingStatus.FilingSingle;

      /// <summary>
      /// Loads the tax file (and its custom table) and takes the interpreter of its taxes.
      /// </summary>
      public string DataFilename
      {
         get
         {
            return _datafilename;
         }
         set
         {
            Taxes taxes = new Taxes(this);
            taxes.Read(value);
            _taxes = taxes;
            _sc = taxes._sc;
            _datafilename = value;
         }
      }

      public Taxes Taxes
      {
         get
         {
            return _taxes;
         }
      }

      /// <summary>
      /// Follows FilingStatus until it is set.
      /// </summary>
      public FilingStatus StateFilingStatus
      {
         get
         {
            return _statefilingstatus == FilingStatus.Null ? FilingStatus : _statefilingstatus;
         }
         set
         {
            _statefilingstatus = value;
         }
      }

      public int StateFips
      {
         get
         {
            return _taxes.FromState(SelectedTax);
         }
      }

      /// <summary>
      /// The pay periods left in PayDate's year, the current one included.
      /// </summary>
      public double PayPeriodsRemaining()
      {
         int days = DateTime.IsLeapYear(PayDate.Year) ? 366 : 365;
         int elapsed = (int)((PayDate.DayOfYear - 1) * (double)PayPeriodsPerYear / days);
         return PayPeriodsPerYear - elapsed;
      }

      /// <summary>
      /// The selected tax's annual amount divided by PayPeriodsPerYear, rounded to whole dollars
      /// when the tax requires it, or allows it and RoundWhenOptional is set.
      /// </summary>
      public double TaxAmount()
      {
         Tax t = _taxes.Item(SelectedTax);
         double amount = t.Value(this) / PayPeriodsPerYear;
         if (t.RoundingRequired || (t.RoundingOptional && RoundWhenOptional))
         {
            amount = Math.Round(amount, MidpointRounding.AwayFromZero);
         }
         return amount;
      }
   }

}
