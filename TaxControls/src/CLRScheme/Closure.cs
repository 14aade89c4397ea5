/*
 * A Scheme procedure built from parameters, body and defining environment; applying it evaluates
 * the body in a new environment that binds the parameters to the arguments.
 */
namespace CLRScheme
{
   internal class Closure : Procedure
   {
      public object Parms;
      public object Body;
      public Environment Env;

      public Closure(object parms, object body, Environment env)
      {
         this.Parms = parms;
         this.Env = env;
         // Single-form bodies are kept bare; any other body is wrapped as (begin ...).
         this.Body = body is Pair && SchemeUtils.Rest(body) == null ? SchemeUtils.First(body) : SchemeUtils.Cons("begin", body);
      }

      public override object Apply(Scheme interpreter, object args)
      {
         return (interpreter.Eval(this.Body, new Environment(this.Parms, args, this.Env)));
      }
   }
}
