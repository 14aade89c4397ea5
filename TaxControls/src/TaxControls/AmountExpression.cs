namespace TaxControls
{
   using System.IO;
   using CLRScheme;

   /// <summary>
   /// A constant amount, such as a rate or a wage base.
   /// </summary>
   internal class AmountExpression : Expression
   {
      private string _name;
      private double _amount;

      public AmountExpression()
      {
      }

      public AmountExpression(string name, Operator op, double amount)
      {
         _name = name;
         _op = op;
         _amount = amount;
      }

      public override void Read(BinaryReader b)
      {
         _name = Util.GetString(b);
         _op = new Operator();
         _op.Read(b);
         // Fixed point scaled by 10000, like the base and plus of a TableExpression row.
         _amount = b.ReadInt64() / 10000.0;
      }

      public override double GetValue(CTaxControl tc, Tax pTax)
      {
         return _amount;
      }

      public override object GetSchemeValue(Scheme sc)
      {
         return SchemeUtils.Num(_amount);
      }
   }

}
