namespace CLRScheme
{
   /// <summary>
   /// Anything that can be applied to a list of evaluated arguments: closures, macros,
   /// continuations and the primitives written in C#.
   /// </summary>
   internal abstract class Procedure
   {
      public abstract object Apply(Scheme interpreter, object args);
   }
}
