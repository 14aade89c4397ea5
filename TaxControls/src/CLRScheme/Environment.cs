using System.Collections.Generic;

namespace CLRScheme
{
   /// <summary>
   /// One frame of variable bindings, with the frame it was created in as parent.
   /// </summary>
   internal class Environment
   {
      private Dictionary<string, object> vars = new Dictionary<string, object>();
      public Environment Parent;

      /// <summary>
      /// vars may be one symbol, bound to the whole of vals, a list of symbols, or a dotted list
      /// whose last symbol takes the remaining values.
      /// </summary>
      public Environment(object vars, object vals, Environment parent)
      {
         this.Parent = parent;
         while (vars is Pair)
         {
            Define((string)SchemeUtils.First(vars), SchemeUtils.First(vals));
            vars = SchemeUtils.Rest(vars);
            vals = SchemeUtils.Rest(vals);
         }
         if (vars is string)
         {
            Define((string)vars, vals);
         }
      }

      public object Define(string name, object value)
      {
         vars[name] = value;
         return name;
      }

      public bool Found(string name)
      {
         return Frame(name) != null;
      }

      public object Lookup(string name)
      {
         return Bound(name).vars[name];
      }

      public object Set(string name, object value)
      {
         Bound(name).vars[name] = value;
         return value;
      }

      private Environment Frame(string name)
      {
         for (Environment e = this; e != null; e = e.Parent)
         {
            if (e.vars.ContainsKey(name))
            {
               return e;
            }
         }
         return null;
      }

      private Environment Bound(string name)
      {
         Environment e = Frame(name);
         if (e == null)
         {
            throw new System.Exception("Unbound variable: " + name);
         }
         return e;
      }
   }
}
