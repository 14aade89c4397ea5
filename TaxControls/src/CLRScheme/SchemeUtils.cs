using System;
using System.Globalization;
using System.Text;
using TaxControls;

namespace CLRScheme
{
   /// <summary>
   /// Shared helpers for Scheme values: the empty list is null, a string is a char[], a symbol a C#
   /// string, a number a double, a vector an object[], and the booleans are the two objects below.
   /// </summary>
   internal static class SchemeUtils
   {
      public static readonly object TRUE = true;
      public static readonly object FALSE = false;

      public static object First(object x)
      {
         Pair p = x as Pair;
         return p == null ? null : p.First;
      }

      public static object Rest(object x)
      {
         Pair p = x as Pair;
         return p == null ? null : p.Rest;
      }

      public static Pair Cons(object first, object rest)
      {
         return new Pair(first, rest);
      }

      public static object List(params object[] items)
      {
         object result = null;
         for (int i = items.Length - 1; i >= 0; i--)
         {
            result = new Pair(items[i], result);
         }
         return result;
      }

      /// <summary>
      /// Every boolean the interpreter makes is TRUE or FALSE, so callers may compare with ==.
      /// </summary>
      public static object Bool(bool b)
      {
         return b ? TRUE : FALSE;
      }

      public static bool Truth(object x)
      {
         return !(x is bool) || (bool)x;
      }

      public static object Num(double d)
      {
         return d;
      }

      public static bool IsNumber(object x)
      {
         return x is double || x is int || x is long || x is float || x is decimal;
      }

      public static double Num(object x)
      {
         if (!IsNumber(x))
         {
            throw new Exception("Expected a number: " + Stringify(x));
         }
         return Convert.ToDouble(x, CultureInfo.InvariantCulture);
      }

      public static object Str(char[] cs)
      {
         return cs;
      }

      /// <summary>
      /// The C# text of a Scheme string or symbol; #f gives the empty string.
      /// </summary>
      public static string Text(object x)
      {
         return x == FALSE ? string.Empty : Stringify(x);
      }

      public static string Stringify(object x)
      {
         if (x == null)
         {
            return "()";
         }
         if (x is bool)
         {
            return (bool)x ? "#t" : "#f";
         }
         if (x is char[])
         {
            return new string((char[])x);
         }
         if (IsNumber(x))
         {
            return Num(x).ToString(CultureInfo.InvariantCulture);
         }
         if (x is Pair)
         {
            StringBuilder sb = new StringBuilder("(");
            for (; x is Pair; x = Rest(x))
            {
               sb.Append(Stringify(First(x)));
               if (Rest(x) != null)
               {
                  sb.Append(Rest(x) is Pair ? " " : " . ");
               }
            }
            if (x != null)
            {
               sb.Append(Stringify(x));
            }
            return sb.Append(")").ToString();
         }
         return x.ToString();
      }

      /// <summary>
      /// The record that the tax-... accessors of SchemePrimitives read: name, zip, effective date as
      /// yyyymmdd, home rule, work rule, tax type, before, after and the expression tree. An empty
      /// rule is #f.
      /// </summary>
      public static object MakeTaxVector(Tax t)
      {
         return new object[]
         {
            Str(t.Name.ToCharArray()), Str(t.Zip.ToCharArray()), Num(Util.Date2Int(t.EffectiveDate)),
            Rule(t.HomeRule), Rule(t.WorkRule), Str(t.TaxType.ToCharArray()),
            Str(t._before.ToCharArray()), Str(t._after.ToCharArray()), t.Expression
         };
      }

      private static object Rule(string rule)
      {
         return string.IsNullOrEmpty(rule) ? FALSE : Str(rule.ToCharArray());
      }
   }
}
