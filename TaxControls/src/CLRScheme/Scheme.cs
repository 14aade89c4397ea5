/*
 * Evaluates Scheme data read by InputPort. The constructor fills the global environment in a fixed
 * order: the C# primitives first, then SchemePrimitives.CODE, then each string in _sexps, so that
 * later code can call what earlier code defined. EvalString reads and evaluates one datum at a
 * time. Eval looks up symbols, returns other non-pairs unchanged and handles special forms by
 * name. Otherwise it evaluates the operator: macros are expanded, closures bind a new frame, and
 * both then continue in the loop; other procedures are applied to the evaluated arguments.
 */
namespace CLRScheme
{
   /// <summary>
   /// The interpreter: a global environment holding the primitives, the derived forms of
   /// SchemePrimitives.CODE and the tax helpers of SchemePrimitives._sexps.
   /// </summary>
   internal class Scheme
   {
      /// <summary>
      /// This frame has no parent, and null vars and vals define nothing in it.
      /// </summary>
      public Environment GlobalEnvironment = new Environment(null, null, null);

      public Scheme()
      {
         // Runs first because the Scheme code evaluated next calls these primitives.
         Primitive.Install(this);
         EvalString(SchemePrimitives.CODE);
         foreach (string sexp in new SchemePrimitives()._sexps)
         {
            EvalString(sexp);
         }
      }

      public object Define(string name, object value)
      {
         return GlobalEnvironment.Define(name, value);
      }

      /// <summary>
      /// Evaluates each datum of the text in the global environment and returns the last value.
      /// </summary>
      public object EvalString(string text)
      {
         InputPort port = new InputPort(text);
         // Empty text, or text holding only comments, gives #f.
         object result = SchemeUtils.FALSE;
         for (object x = port.Read(); x != InputPort.EOF; x = port.Read())
         {
            result = Eval(x, GlobalEnvironment);
         }
         return result;
      }

      /// <summary>
      /// The first datum of the text, unevaluated.
      /// </summary>
      public static object ReadString(string text)
      {
         // Empty text gives InputPort.EOF.
         return new InputPort(text).Read();
      }

      /// <summary>
      /// Forms in tail position (if, cond, begin, a macro's expansion and a closure's body) are
      /// evaluated by this loop rather than by recursion, so tail calls use no stack.
      /// </summary>
      public object Eval(object x, Environment env)
      {
         while (true)
         {
            // Symbols are C# strings; Lookup throws for an unbound name.
            if (x is string)
            {
               return env.Lookup((string)x);
            }
            if (!(x is Pair))
            {
               // Numbers, strings, characters, booleans, vectors and the empty list (null)
               // evaluate to themselves.
               return x;
            }
            object fn = SchemeUtils.First(x);
            object args = SchemeUtils.Rest(x);
            // The operator is null when it is not a symbol, and then no case matches. Special
            // forms are matched by name before any lookup, so a binding named "if" cannot shadow
            // the form.
            switch (fn as string)
            {
               case "quote":
                  return SchemeUtils.First(args);
               case "begin":
                  // (begin) with no forms gives #f.
                  if (args == null)
                  {
                     return SchemeUtils.FALSE;
                  }
                  // Every form but the last is evaluated for its effect. The last becomes x, so
                  // the loop evaluates it in tail position.
                  for (; SchemeUtils.Rest(args) != null; args = SchemeUtils.Rest(args))
                  {
                     Eval(SchemeUtils.First(args), env);
                  }
                  x = SchemeUtils.First(args);
                  continue;
               case "define":
                  object target = SchemeUtils.First(args);
                  // (define (f a b) body...) builds a closure whose parameters are the rest of the
                  // target and whose body is every form after it.
                  if (target is Pair)
                  {
                     Closure f = new Closure(SchemeUtils.Rest(target), SchemeUtils.Rest(args), env);
                     return env.Define((string)SchemeUtils.First(target), f);
                  }
                  return env.Define((string)target, Eval(Second(args), env));
               case "set!":
                  // Set throws for a name that no frame binds, so set! cannot create a variable.
                  // The form returns the new value.
                  return env.Set((string)SchemeUtils.First(args), Eval(Second(args), env));
               case "if":
                  if (SchemeUtils.Truth(Eval(SchemeUtils.First(args), env)))
                  {
                     x = Second(args);
                  }
                  else
                  {
                     object rest = SchemeUtils.Rest(SchemeUtils.Rest(args));
                     // An if with no else branch gives #f when the test is false.
                     x = rest == null ? SchemeUtils.FALSE : SchemeUtils.First(rest);
                  }
                  continue;
               case "cond":
                  x = Cond(args, env);
                  continue;
               case "lambda":
                  return new Closure(SchemeUtils.First(args), SchemeUtils.Rest(args), env);
               case "macro":
                  return new Macro(SchemeUtils.First(args), SchemeUtils.Rest(args), env);
               case "current-environment":
                  return env;
            }
            // The operator may be any expression, such as a lambda form, and not only a symbol.
            object proc = Eval(fn, env);
            if (proc is Macro)
            {
               // The macro gets the unevaluated arguments. Its expansion is then evaluated in the
               // same environment on the next pass.
               x = ((Macro)proc).Expand(this, (Pair)x, args);
            }
            else if (proc is Closure)
            {
               Closure c = (Closure)proc;
               // Arguments are evaluated in the caller's environment and bound in a new frame
               // whose parent is the environment the closure was made in.
               env = new Environment(c.Parms, EvalList(args, env), c.Env);
               x = c.Body;
            }
            else if (proc is Procedure)
            {
               // The result is returned directly, with no further evaluation.
               return ((Procedure)proc).Apply(this, EvalList(args, env));
            }
            else
            {
               throw new System.Exception("Not a procedure: " + SchemeUtils.Stringify(fn));
            }
         }
      }

      /// <summary>
      /// The expression that the first true clause leaves to evaluate; a clause with a test alone
      /// gives the test's value, and no true clause gives #f.
      /// </summary>
      private object Cond(object clauses, Environment env)
      {
         for (; clauses != null; clauses = SchemeUtils.Rest(clauses))
         {
            object clause = SchemeUtils.First(clauses);
            object test = SchemeUtils.First(clause);
            // The symbol else counts as true without being evaluated.
            object value = "else".Equals(test) ? SchemeUtils.TRUE : Eval(test, env);
            if (SchemeUtils.Truth(value))
            {
               object body = SchemeUtils.Rest(clause);
               // A clause with only a test returns its value quoted, so the value is not evaluated
               // a second time. A test that gives a symbol would otherwise be looked up as a
               // variable.
               return body == null ? SchemeUtils.List("quote", value) : SchemeUtils.Cons("begin", body);
            }
         }
         return SchemeUtils.FALSE;
      }

      private object EvalList(object args, Environment env)
      {
         Pair head = null;
         Pair tail = null;
         // Arguments are evaluated from left to right, and the walk stops at the first non-pair,
         // so a dotted tail is ignored.
         for (; args is Pair; args = SchemeUtils.Rest(args))
         {
            Pair p = new Pair(Eval(SchemeUtils.First(args), env), null);
            if (head == null)
            {
               head = p;
            }
            else
            {
               tail.Rest = p;
            }
            tail = p;
         }
         return head;
      }

      private static object Second(object x)
      {
         return SchemeUtils.First(SchemeUtils.Rest(x));
      }
   }
}
