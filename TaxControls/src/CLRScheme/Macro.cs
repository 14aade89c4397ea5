namespace CLRScheme
{
   internal class Macro : Closure
   {
      public Macro(object parms, object body, Environment env)
         : base(parms, body, env)
      {
      }

      /// <summary>
      /// modify the pair object "oldPair" by removing the macro name and substituting args, 
      /// then insert it back into the calling cons-cell object
      /// </summary>
      public Pair Expand(Scheme interpreter, Pair oldPair, object args)
      {
         // The expansion is written into the calling pair in place, so later evaluations of the
         // same code see the expanded form.
         object exp = this.Apply(interpreter, args);
         if (exp is Pair)
         {
            oldPair.First = ((Pair)exp).First;
            oldPair.Rest = ((Pair)exp).Rest;
         }
         else
         {
            // A non-list result cannot be spliced into the pair, so it is wrapped as (begin
            // result) to keep the pair a valid form.
            oldPair.First = "begin";
            oldPair.Rest = SchemeUtils.Cons(exp, null);
         }
         return oldPair;
      }

      public static object MacroExpand(Scheme interpreter, object x)
      {
         // Returns an equivalent x that has no macro calls at the top level.
         // If x is a macro call, it keeps expanding until it isn't.
         if (!(x is Pair))
         {
            return x;
         }
         else
         {
            // The head of the form is looked up in the global environment only, so only globally
            // defined macros are recognised here.
            object f = interpreter.Eval(SchemeUtils.First(x), interpreter.GlobalEnvironment);
            if (!(f is Macro))
            {
               return x;
            }
            else return ((Macro)f).Expand(interpreter, (Pair)x, SchemeUtils.Rest(x));
         }
      }

   }

}
