/*
 * Abstract tax-formula node whose value is folded into a running total by its operator, either as
 * a double or as a Scheme number.
 */
namespace TaxControls
{
   using System.IO;
   using CLRScheme;
   internal abstract class Expression
   {
      protected Operator _op = new Operator();

      public abstract void Read(BinaryReader b);
      public abstract double GetValue(CTaxControl tc, Tax pTax);

      public double Operate(CTaxControl tc, double prev, Tax pTax)
      {
         // prev is the left operand of Results, and this node's value is the right.
         return _op.Results(prev, GetValue(tc, pTax));
      }

      public void SetOperator(Operator o)
      {
         _op = o;
      }

      public abstract object GetSchemeValue(Scheme sc);

      public object SchemeOperate(Scheme sc, object prev)
      {
         double del = SchemeUtils.Num(GetSchemeValue(sc));
         double dprev = SchemeUtils.Num(prev);
         return SchemeUtils.Num(_op.Results(dprev, del));
      }
   }

}
