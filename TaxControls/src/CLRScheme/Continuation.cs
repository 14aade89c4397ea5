/*
 * An escape procedure: applying it stores the first argument in Value and throws the exception it
 * was built with, ending the current evaluation.
 */
namespace CLRScheme
{
   internal class Continuation : Procedure
   {
      private Exception cc;
      public object Value;

      public Continuation(Exception cc)
      {
         this.cc = cc;
      }

      public override object Apply(Scheme interpreter, object args)
      {
         this.Value = SchemeUtils.First(args);
         throw (cc);
      }

      internal class Exception : System.Exception
      {
         public Exception()
         {
         }
      }
   }
}
