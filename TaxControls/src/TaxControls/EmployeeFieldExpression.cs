/*
 * A formula leaf that reads one employee or pay value, either from the CTaxControl properties or
 * by evaluating the matching Scheme global such as *earnings*. The field comes from a constructor,
 * where a string is mapped through string2field, or from a stored 32-bit enum value in Read.
 * string2field and field2scheme are mirror tables and must stay in step.
 */
namespace TaxControls
{
   using System.IO;
   using CLRScheme;

   internal class EmployeeFieldExpression : Expression
   {
      private EmployeeField _field;

      public EmployeeFieldExpression()
      {
      }

      public EmployeeFieldExpression(Operator op, string field)
      {
         _op = op;
         _field = string2field(field);
      }

      public EmployeeFieldExpression(Operator op, EmployeeField emp)
      {
         _op = op;
         _field = emp;
      }

      public EmployeeFieldExpression(EmployeeField e)
      {
         _field = e;
      }

      private EmployeeField string2field(string field)
      {
         if (field == "*earnings*") return EmployeeField.Earnings;
         if (field == "*exemptions*") return EmployeeField.Exemptions;
         if (field == "*stateexemptions*") return EmployeeField.StateExemptions;
         if (field == "*filingstatus*") return EmployeeField.FilingStatus;
         if (field == "*miscellaneous*") return EmployeeField.Miscellaneous;
         if (field == "*ytdearnings*") return EmployeeField.YTDEarnings;
         if (field == "*supplemental*") return EmployeeField.Supplemental;
         if (field == "*auxiliary*") return EmployeeField.Auxiliary;
         if (field == "*payperiodsperyear*") return EmployeeField.PayPeriodsPerYear;
         if (field == "*ytd-tax*") return EmployeeField.YTDTax;
         if (field == "*unemployment-rate*") return EmployeeField.UnemploymentRate;
         if (field == "*payperiods-remaining*") return EmployeeField.PayPeriodsRemaining;
         if (field == "*state-fips*") return EmployeeField.StateFips;

         // Any unrecognised name, null included, falls back to Exemptions, so a misspelt field
         // yields the exemptions value.
         return EmployeeField.Exemptions;
      }

      private string field2scheme(EmployeeField e)
      {
         if (e == EmployeeField.Earnings) return "*earnings*";
         if (e == EmployeeField.Exemptions) return "*exemptions*";
         if (e == EmployeeField.StateExemptions) return "*stateexemptions*";
         if (e == EmployeeField.FilingStatus) return "*filingstatus*";
         if (e == EmployeeField.Miscellaneous) return "*miscellaneous*";
         if (e == EmployeeField.YTDEarnings) return "*ytdearnings*";
         if (e == EmployeeField.Supplemental) return "*supplemental*";
         if (e == EmployeeField.Auxiliary) return "*auxiliary*";
         if (e == EmployeeField.PayPeriodsPerYear) return "*payperiodsperyear*";
         if (e == EmployeeField.YTDTax) return "*ytd-tax*";
         if (e == EmployeeField.UnemploymentRate) return "*unemployment-rate*";
         if (e == EmployeeField.PayPeriodsRemaining) return "*payperiods-remaining*";
         if (e == EmployeeField.StateFips) return "*state-fips*";

         // Same fallback as string2field, so enum values outside the list become *exemptions*.
         return "*exemptions*";
      }

      public override void Read(BinaryReader b)
      {
         _op = new Operator();
         _op.Read(b);
         // Any 32-bit value is accepted; one outside the known fields makes GetValue return 0.0
         // and GetSchemeValue evaluate *exemptions*.
         _field = (EmployeeField)b.ReadUInt32();
      }

      public override double GetValue(CTaxControl tc, Tax pTax)
      {
         switch (_field)
         {
            case EmployeeField.Earnings:
               // Earnings are annualised as per-period earnings times periods, e.g. 1000 × 26 =
               // 26000; the Scheme (earnings) helper computes the same product.
               return tc.Earnings * tc.PayPeriodsPerYear;
            case EmployeeField.Exemptions:
               return tc.Exemptions;
            case EmployeeField.StateExemptions:
               return tc.StateExemptions;
            case EmployeeField.FilingStatus:

               FilingStatus fed = tc.FilingStatus;
               FilingStatus state = tc.StateFilingStatus;
               // Equal statuses are used as they are. Otherwise a tax of type "F" takes the
               // federal status and every other type takes the state one, so a type "S" tax gets
               // the state status.
               if (fed == state)
                  return (int)fed;
               else if (pTax.TaxType == "F")
                  return (int)fed;
               else return (int)state;

            case EmployeeField.Miscellaneous:
               return tc.Miscellaneous;
            case EmployeeField.YTDEarnings:
               return tc.YTDEarnings;
            case EmployeeField.Supplemental:
               // The boolean becomes 1.0 or 0.0 so it can enter arithmetic and IfExpression tests.
               return tc.Supplemental ? 1.0 : 0.0;
            case EmployeeField.Auxiliary:
               return tc.Auxiliary;
            case EmployeeField.PayPeriodsPerYear:
               return tc.PayPeriodsPerYear;
            case EmployeeField.YTDTax:
               return tc.YTDTax;
            case EmployeeField.UnemploymentRate:
               return tc.UnemploymentRate;
            case EmployeeField.PayPeriodsRemaining:
               return tc.PayPeriodsRemaining();
            case EmployeeField.StateFips:
               return tc.StateFips;
         }
         return 0.0;
      }

      public override object GetSchemeValue(Scheme sc)
      {
         // Evaluates the global's name as Scheme code; for Earnings this is the raw *earnings*
         // binding, without the pay-period multiplication that GetValue applies.
         return sc.EvalString(field2scheme(_field));
      }
   }

}
