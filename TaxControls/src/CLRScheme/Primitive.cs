/*
 * Defines the built-in procedures as C# delegates in the global environment of a Scheme. Each
 * delegate gets its already evaluated arguments as a list and reads them through Arg, N and S,
 * which walk the list. Numbers come back as double, strings as char[] and booleans as
 * SchemeUtils.TRUE or FALSE. The Scheme constructor runs Install before it evaluates any Scheme
 * source, so those sources can call these names. InstallTaxPrimitives adds constructors for
 * expression-tree objects, and ReadTax turns an argument vector into a Tax.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using TaxControls;

namespace CLRScheme
{
   /// <summary>
   /// A procedure written in C#. It receives its evaluated arguments as one list.
   /// </summary>
   internal class Primitive : Procedure
   {
      /// <summary>
      /// Receives the evaluated argument list, which is null when there are no arguments.
      /// </summary>
      private Func<object, object> body;

      public Primitive(Func<object, object> body)
      {
         this.body = body;
      }

      /// <summary>
      /// The interpreter argument is not used. Primitives that need it (map, apply, eval,
      /// call-with-current-continuation) capture sc from Install instead.
      /// </summary>
      public override object Apply(Scheme interpreter, object args)
      {
         return body(args);
      }

      /// <summary>
      /// Defines the primitives that SchemePrimitives and the custom tables call.
      /// </summary>
      public static void Install(Scheme sc)
      {
         Environment g = sc.GlobalEnvironment;
         // numbers
         Def(g, "+", a => Fold(a, 0, (x, y) => x + y));
         // Fold starts from the identity value, so (+) gives 0 and (*) gives 1.
         Def(g, "*", a => Fold(a, 1, (x, y) => x * y));
         // One argument is negated. Otherwise the rest are folded from the first: (- 10 3 2) gives
         // 10-3=7, then 7-2=5.
         Def(g, "-", a => Rest(a) == null ? -N(a, 0) : Fold(Rest(a), N(a, 0), (x, y) => x - y));
         // One argument gives its reciprocal, so (/ 4) gives 0.25. The arithmetic is on doubles,
         // so dividing by zero gives an infinity and no exception.
         Def(g, "/", a => Rest(a) == null ? 1 / N(a, 0) : Fold(Rest(a), N(a, 0), (x, y) => x / y));
         // Compare tests each adjacent pair, so (< 1 2 2) stops at 2<2 and gives #f.
         Def(g, "=", a => Compare(a, (x, y) => x == y));
         Def(g, "<", a => Compare(a, (x, y) => x < y));
         Def(g, ">", a => Compare(a, (x, y) => x > y));
         Def(g, "<=", a => Compare(a, (x, y) => x <= y));
         Def(g, ">=", a => Compare(a, (x, y) => x >= y));
         Def(g, "zero?", a => SchemeUtils.Bool(N(a, 0) == 0));
         Def(g, "number?", a => SchemeUtils.Bool(SchemeUtils.IsNumber(First(a))));
         // Uses the invariant culture, so 2.5 prints as "2.5" and 3.0 as "3".
         Def(g, "number->string", a => Chars(N(a, 0).ToString(CultureInfo.InvariantCulture)));
         Def(g, "string->number", a =>
         {
            double d;
            // Text that does not parse gives #f. The cast to object lets the two branches share
            // one type.
            return double.TryParse(S(a, 0), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (object)d : SchemeUtils.FALSE;
         });
         // lists
         Def(g, "cons", a => new Pair(First(a), Arg(a, 1)));
         Def(g, "car", a => First(First(a)));
         Def(g, "cdr", a => Rest(First(a)));
         Def(g, "caar", a => First(First(First(a))));
         Def(g, "cadr", a => First(Rest(First(a))));
         Def(g, "cddr", a => Rest(Rest(First(a))));
         Def(g, "caddr", a => First(Rest(Rest(First(a)))));
         Def(g, "cadddr", a => First(Rest(Rest(Rest(First(a))))));
         Def(g, "cddddr", a => Rest(Rest(Rest(Rest(First(a))))));
         // The value of the assignment, the new car, is what set-car! returns.
         Def(g, "set-car!", a => ((Pair)First(a)).First = Arg(a, 1));
         Def(g, "set-cdr!", a => ((Pair)First(a)).Rest = Arg(a, 1));
         // Returns the evaluated argument list itself.
         Def(g, "list", a => a);
         // Only pairs are counted, so a dotted tail adds nothing. The count is returned as a
         // double like every other number.
         Def(g, "length", a => (double)Length(First(a)));
         // Arg walks past the end without failing, because First and Rest give null for non-pairs,
         // so (list-ref '(a b) 5) gives the empty list.
         Def(g, "list-ref", a => Arg(First(a), (int)N(a, 1)));
         Def(g, "append", a => Append(a));
         Def(g, "reverse", a => Reverse(First(a)));
         Def(g, "map", a => Map(sc, a));
         // Spread puts the leading arguments in front of the last one, which must be a list.
         Def(g, "apply", a => ((Procedure)First(a)).Apply(sc, Spread(Rest(a))));
         Def(g, "member", a => Member(a, IsEqual));
         Def(g, "memq", a => Member(a, Eqv));
         Def(g, "null?", a => SchemeUtils.Bool(First(a) == null));
         Def(g, "pair?", a => SchemeUtils.Bool(First(a) is Pair));
         // eq? and eqv? share Eqv, so both compare numbers by value.
         Def(g, "eq?", a => SchemeUtils.Bool(Eqv(First(a), Arg(a, 1))));
         Def(g, "eqv?", a => SchemeUtils.Bool(Eqv(First(a), Arg(a, 1))));
         Def(g, "equal?", a => SchemeUtils.Bool(IsEqual(First(a), Arg(a, 1))));
         Def(g, "not", a => SchemeUtils.Bool(!SchemeUtils.Truth(First(a))));
         Def(g, "symbol?", a => SchemeUtils.Bool(First(a) is string));
         // strings and characters
         Def(g, "string?", a => SchemeUtils.Bool(First(a) is char[]));
         Def(g, "string-length", a => (double)((char[])First(a)).Length);
         Def(g, "string-ref", a => ((char[])First(a))[(int)N(a, 1)]);
         Def(g, "substring", a =>
         {
            string s = S(a, 0);
            int start = (int)N(a, 1);
            // The end index is optional: (substring "hello" 1) gives "ello" and (substring "hello"
            // 1 3) gives "el".
            int end = Arg(a, 2) == null ? s.Length : (int)N(a, 2);
            return Chars(s.Substring(start, end - start));
         });
         Def(g, "string=?", a => SchemeUtils.Bool(S(a, 0) == S(a, 1)));
         Def(g, "string-ci=?", a => SchemeUtils.Bool(string.Equals(S(a, 0), S(a, 1), StringComparison.OrdinalIgnoreCase)));
         Def(g, "string-append", a =>
         {
            StringBuilder sb = new StringBuilder();
            for (; a != null; a = Rest(a))
            {
               sb.Append((char[])First(a));
            }
            return Chars(sb.ToString());
         });
         // Each char is boxed to object so that the array fits List's params object[].
         Def(g, "string->list", a => SchemeUtils.List(Array.ConvertAll((char[])First(a), c => (object)c)));
         Def(g, "list->string", a =>
         {
            StringBuilder sb = new StringBuilder();
            for (object l = First(a); l != null; l = Rest(l))
            {
               sb.Append((char)First(l));
            }
            return Chars(sb.ToString());
         });
         // A symbol is a C# string, so the text of the string is already the symbol.
         // symbol->string turns it back into a char[].
         Def(g, "string->symbol", a => S(a, 0));
         Def(g, "symbol->string", a => Chars((string)First(a)));
         Def(g, "char=?", a => SchemeUtils.Bool((char)First(a) == (char)Arg(a, 1)));
         Def(g, "char-downcase", a => char.ToLowerInvariant((char)First(a)));
         // vectors
         Def(g, "vector", a => ToArray(a));
         Def(g, "vector?", a => SchemeUtils.Bool(First(a) is object[]));
         Def(g, "vector-ref", a => ((object[])First(a))[(int)N(a, 1)]);
         Def(g, "vector->list", a => SchemeUtils.List((object[])First(a)));
         // evaluation and errors
         Def(g, "eval", a => sc.Eval(First(a), Rest(a) == null ? sc.GlobalEnvironment : (Environment)Arg(a, 1)));
         Def(g, "call-with-current-continuation", a => CallCC(sc, (Procedure)First(a)));
         Def(g, "error", a =>
         {
            // The first argument is the message. The rest are stringified and joined with spaces,
            // so (error "bad" 1 'x) throws "bad 1 x".
            StringBuilder sb = new StringBuilder(S(a, 0));
            for (a = Rest(a); a != null; a = Rest(a))
            {
               sb.Append(" ").Append(SchemeUtils.Stringify(First(a)));
            }
            throw new Exception(sb.ToString());
         });
         Def(g, "open-input-string", a => new InputPort(S(a, 0)));
         // Returns the next datum, or InputPort.EOF once the text is used up.
         Def(g, "read", a => ((InputPort)First(a)).Read());
         Def(g, "debug", a =>
         {
            // Writes the text through Log.Write and returns #f.
            Log.Write(S(a, 0));
            return SchemeUtils.FALSE;
         });
         // tables and environments
         Def(g, "hashtable-get", a =>
         {
            // Scheme numbers are doubles, so a numeric key is converted to int to match int keys:
            // 3.0 becomes 3, and 3.7 is truncated to 3. Any other key is used as it is.
            object key = SchemeUtils.IsNumber(Arg(a, 1)) ? (object)(int)N(a, 1) : Arg(a, 1);
            return Get((Hashtable)First(a), key);
         });
         // The key is turned into its C# text first, so a Scheme string or a symbol matches a
         // string key.
         Def(g, "hashtable-gets", a => Get((Hashtable)First(a), S(a, 1)));
         Def(g, "env-get", a =>
         {
            Environment e = (Environment)Arg(a, 1);
            string name = (string)First(a);
            // Gives #f for an unbound name, where Lookup would throw. The arguments are the name
            // first, then the environment.
            return e.Found(name) ? e.Lookup(name) : SchemeUtils.FALSE;
         });
         // Makes one new frame that binds a single name to a value, with the given environment as
         // its parent.
         Def(g, "env-let", a => new Environment(SchemeUtils.List(First(a)), SchemeUtils.List(Arg(a, 1)), (Environment)Arg(a, 2)));
         Def(g, "select-tax-by-date", a => SelectTaxByDate(First(a), N(a, 1)));
         // Runs after the general primitives, which the tax constructors use through the same
         // helpers.
         InstallTaxPrimitives(sc);
      }

      /// <summary>
      /// The constructors that the custom-table macros (amount, container, ... tax) expand to, and
      /// the two calls through which Scheme computes a tax.
      /// </summary>
      private static void InstallTaxPrimitives(Scheme sc)
      {
         Environment g = sc.GlobalEnvironment;
         // Arguments are the name, the operator symbol (read by Op) and the amount.
         Def(g, "make-amount", a => new AmountExpression(S(a, 0), Op(a), N(a, 2)));
         Def(g, "make-container", a =>
         {
            ContainerExpression c = new ContainerExpression(S(a, 0), Op(a));
            // Every argument from the third on is added as a child, in order.
            for (object kids = Rest(Rest(a)); kids != null; kids = Rest(kids))
            {
               c.AddChild((Expression)First(kids));
            }
            return c;
         });
         // Here the operator comes first and the field name second, unlike the other constructors.
         Def(g, "make-employeefield", a => new EmployeeFieldExpression(new Operator((string)First(a)), (string)Arg(a, 1)));
         Def(g, "make-reference", a => new ReferenceExpression(S(a, 0), Op(a), S(a, 2)));
         Def(g, "make-ifexpression", a =>
         {
            // Arg gives null for a missing fifth argument, so only a five-argument call uses the
            // three-expression constructor. With four arguments, the third and fourth are added as
            // children.
            if (Arg(a, 4) != null)
            {
               return new IfExpression(S(a, 0), Op(a), (Expression)Arg(a, 2), (Expression)Arg(a, 3), (Expression)Arg(a, 4));
            }
            IfExpression e = new IfExpression(S(a, 0), Op(a));
            e.AddChild((Expression)Arg(a, 2));
            e.AddChild((Expression)Arg(a, 3));
            return e;
         });
         Def(g, "make-table", a =>
         {
            ArrayList entries = new ArrayList();
            // Each row is a list of three numbers that become one TableEntry.
            for (object rows = Arg(a, 2); rows != null; rows = Rest(rows))
            {
               object row = First(rows);
               entries.Add(new TableEntry(N(row, 0), N(row, 1), N(row, 2)));
            }
            // The fourth argument is wrapped in a container unless it already is one.
            return new TableExpression(S(a, 0), Op(a), entries, InContainer(Arg(a, 3)));
         });
         // The arguments are copied into an array so ReadTax can take them by index.
         Def(g, "read-tax", a => ReadTax(sc, ToArray(a)));
         // The tax is looked up by name in the Taxes of the control passed as the second argument.
         Def(g, "find-tax", a => ((CTaxControl)Arg(a, 1)).Taxes.Item(S(a, 0)));
         // The computed value is handed back as a Scheme number.
         Def(g, "eval-tax", a => SchemeUtils.Num(((Tax)First(a)).Value((CTaxControl)Arg(a, 1))));
      }

      /// <summary>
      /// Arguments: name formula xml pub taxtype withheld rnd_req rnd_opt zip effective nonres
      /// homerule workrule before after, then optionally the state exemption, miscellaneous and
      /// auxiliary tags. A string formula is kept as the tax's Scheme formula; any other formula
      /// is evaluated to build the expression tree.
      /// </summary>
      private static Tax ReadTax(Scheme sc, object[] v)
      {
         // The defaults hold when the other branch does not set them: an empty formula for an
         // evaluated tree, and an empty container for a string formula.
         string formula = string.Empty;
         ContainerExpression tree = new ContainerExpression();
         if (v[1] is char[])
         {
            formula = SchemeUtils.Text(v[1]);
         }
         else
         {
            tree = InContainer(sc.Eval(v[1], sc.GlobalEnvironment));
         }
         Tax t = new Tax(SchemeUtils.Text(v[0]), formula, SchemeUtils.Text(v[2]), SchemeUtils.Text(v[3]),
            SchemeUtils.Text(v[4]), SchemeUtils.Truth(v[5]), SchemeUtils.Truth(v[6]), SchemeUtils.Truth(v[7]),
            SchemeUtils.Text(v[8]), SchemeUtils.Text(v[9]), SchemeUtils.Truth(v[10]), SchemeUtils.Text(v[11]),
            SchemeUtils.Text(v[12]), SchemeUtils.Text(v[13]), SchemeUtils.Text(v[14]), tree);
         // The three optional tags are read only when their positions exist, so a call with 15
         // arguments leaves them as the Tax constructor set them.
         if (v.Length > 15)
         {
            t._stateexempttag = SchemeUtils.Text(v[15]);
         }
         if (v.Length > 16)
         {
            t._misctag = SchemeUtils.Text(v[16]);
         }
         if (v.Length > 17)
         {
            t._auxtag = SchemeUtils.Text(v[17]);
         }
         return t;
      }

      /// <summary>
      /// A container as it is; any other expression becomes the only child of a new container.
      /// </summary>
      private static ContainerExpression InContainer(object e)
      {
         return e as ContainerExpression ?? new ContainerExpression(new Operator(), (Expression)e);
      }

      private static void Def(Environment g, string name, Func<object, object> body)
      {
         g.Define(name, new Primitive(body));
      }

      private static object First(object x)
      {
         return SchemeUtils.First(x);
      }

      private static object Rest(object x)
      {
         return SchemeUtils.Rest(x);
      }

      /// <summary>
      /// Walks n Rests, then takes First. For the list (a b c), Arg(list, 2) gives c. Past the end
      /// the result is null, which is how a missing optional argument reads.
      /// </summary>
      private static object Arg(object list, int n)
      {
         for (; n > 0; n--)
         {
            list = Rest(list);
         }
         return First(list);
      }

      /// <summary>
      /// Throws through SchemeUtils.Num when the argument is not a number.
      /// </summary>
      private static double N(object args, int n)
      {
         return SchemeUtils.Num(Arg(args, n));
      }

      /// <summary>
      /// Goes through Text, so #f gives "", a char[] gives its characters and a symbol gives
      /// itself.
      /// </summary>
      private static string S(object args, int n)
      {
         return SchemeUtils.Text(Arg(args, n));
      }

      private static char[] Chars(string s)
      {
         return s.ToCharArray();
      }

      /// <summary>
      /// The second argument must be a symbol, which is a C# string; a Scheme string (char[]) fails
      /// the cast.
      /// </summary>
      private static Operator Op(object args)
      {
         return new Operator((string)Arg(args, 1));
      }

      /// <summary>
      /// Left fold over the arguments: (+ 1 2 3) computes ((0+1)+2)+3.
      /// </summary>
      private static object Fold(object args, double start, Func<double, double, double> f)
      {
         for (; args != null; args = Rest(args))
         {
            start = f(start, SchemeUtils.Num(First(args)));
         }
         return start;
      }

      /// <summary>
      /// The loop runs only while a next argument exists, so a call with zero or one argument gives
      /// #t.
      /// </summary>
      private static object Compare(object args, Func<double, double, bool> f)
      {
         for (; Rest(args) != null; args = Rest(args))
         {
            if (!f(SchemeUtils.Num(First(args)), N(args, 1)))
            {
               return SchemeUtils.FALSE;
            }
         }
         return SchemeUtils.TRUE;
      }

      private static int Length(object list)
      {
         int n = 0;
         for (; list is Pair; list = Rest(list))
         {
            n++;
         }
         return n;
      }

      private static object[] ToArray(object list)
      {
         // The list is counted first, then copied, so a dotted tail is dropped.
         object[] items = new object[Length(list)];
         for (int i = 0; i < items.Length; i++, list = Rest(list))
         {
            items[i] = First(list);
         }
         return items;
      }

      /// <summary>
      /// Builds new pairs in reverse order and leaves the input list unchanged.
      /// </summary>
      private static object Reverse(object list)
      {
         object result = null;
         for (; list is Pair; list = Rest(list))
         {
            result = new Pair(First(list), result);
         }
         return result;
      }

      /// <summary>
      /// Copies every list but the last, which becomes the tail of the result.
      /// </summary>
      private static object Append(object lists)
      {
         if (lists == null)
         {
            return null;
         }
         // The last list becomes the shared tail and is not copied. For (append '(1 2) '(3)), the
         // result starts as (3); the reversed list of lists, minus its head, is ((1 2));
         // prepending the elements of (1 2) in reverse order, 2 then 1, gives (1 2 3).
         object result = Arg(lists, Length(lists) - 1);
         for (object r = Rest(Reverse(lists)); r != null; r = Rest(r))
         {
            for (object l = Reverse(First(r)); l != null; l = Rest(l))
            {
               result = new Pair(First(l), result);
            }
         }
         return result;
      }

      /// <summary>
      /// (apply f a b lst): the last argument is a list that the ones before it are put in front of.
      /// </summary>
      private static object Spread(object args)
      {
         // (apply f 1 2 '(3 4)) passes (1 2 (3 4)) here, which becomes (1 2 3 4). (apply f '(1 2))
         // passes ((1 2)), which gives (1 2).
         return Rest(args) == null ? First(args) : new Pair(First(args), Spread(Rest(args)));
      }

      /// <summary>
      /// Applies the procedure to the first elements of all lists, then the second ones, and so on
      /// until the shortest list ends.
      /// </summary>
      private static object Map(Scheme sc, object args)
      {
         Procedure proc = (Procedure)First(args);
         object[] lists = ToArray(Rest(args));
         ArrayList results = new ArrayList();
         while (Array.TrueForAll(lists, l => l is Pair))
         {
            // Array.ConvertAll takes the car of each list for one call; the next line then
            // advances every list at once.
            results.Add(proc.Apply(sc, SchemeUtils.List(Array.ConvertAll(lists, First))));
            lists = Array.ConvertAll(lists, Rest);
         }
         return SchemeUtils.List(results.ToArray());
      }

      private static object Member(object args, Func<object, object, bool> same)
      {
         // On a match, returns the tail that starts with the item, so (member 2 '(1 2 3)) gives (2
         // 3). No match gives #f.
         for (object l = Arg(args, 1); l is Pair; l = Rest(l))
         {
            if (same(First(args), First(l)))
            {
               return l;
            }
         }
         return SchemeUtils.FALSE;
      }

      /// <summary>
      /// Symbols and characters compare by value, numbers by numeric value, anything else by
      /// reference.
      /// </summary>
      private static bool Eqv(object x, object y)
      {
         // Reference equality is checked first, which also makes two empty lists (both null)
         // equal.
         if (x == y)
         {
            return true;
         }
         if (SchemeUtils.IsNumber(x) && SchemeUtils.IsNumber(y))
         {
            // Numbers are compared by value across numeric types, so a boxed int 3 equals the
            // double 3.0.
            return SchemeUtils.Num(x) == SchemeUtils.Num(y);
         }
         // Scheme strings (char[]) fall through to reference equality here, so eqv? on two
         // separately read "ab" gives #f, while equal? gives #t.
         return (x is string || x is char || x is bool) && x.Equals(y);
      }

      private static bool IsEqual(object x, object y)
      {
         if (x is Pair && y is Pair)
         {
            return IsEqual(First(x), First(y)) && IsEqual(Rest(x), Rest(y));
         }
         if (x is char[] && y is char[])
         {
            return new string((char[])x) == new string((char[])y);
         }
         if (x is object[] && y is object[])
         {
            // Vectors are turned into lists, so they compare element by element through the Pair
            // branch.
            return IsEqual(SchemeUtils.List((object[])x), SchemeUtils.List((object[])y));
         }
         return Eqv(x, y);
      }

      private static object Get(Hashtable table, object key)
      {
         // A null key gives #f before ContainsKey is called, since Hashtable does not accept null
         // keys.
         return key != null && table.ContainsKey(key) ? table[key] : SchemeUtils.FALSE;
      }

      private static object CallCC(Scheme sc, Procedure proc)
      {
         // Each call makes its own exception object and gives it to k. Only a
         // Continuation.Exception that is this very cc returns k.Value here; any other is rethrown
         // so it can reach the call-with-current-continuation that made it.
         Continuation.Exception cc = new Continuation.Exception();
         Continuation k = new Continuation(cc);
         try
         {
            return proc.Apply(sc, SchemeUtils.List(k));
         }
         catch (Continuation.Exception e)
         {
            if (e != cc)
            {
               throw;
            }
            return k.Value;
         }
      }

      /// <summary>
      /// The rule of Taxes.GetNewestBeforePayDate over tax vectors: the newest version effective on
      /// or before the date, else the first stored one. RegisterZip puts each new version in front,
      /// so the list runs from the last stored to the first.
      /// </summary>
      private static object SelectTaxByDate(object versions, double date)
      {
         // Works on vectors made by SchemeUtils.MakeTaxVector, where index 2 is the effective date
         // as a yyyymmdd number.
         object chosen = null;
         double newest = 0;
         object first = null;
         for (; versions is Pair; versions = Rest(versions))
         {
            object[] v = (object[])First(versions);
            double effective = SchemeUtils.Num(v[2]);
            // Because >= is used, a later element of the list wins a tie. With versions 20200101
            // and 20190101 and a date of 20190601, 20190101 is chosen.
            if (effective <= date && (chosen == null || effective >= newest))
            {
               chosen = v;
               newest = effective;
            }
            // Ends as the last element of the list. That element is returned when no version is
            // effective by the date; an empty list gives null.
            first = v;
         }
         return chosen ?? first;
      }
   }
}
