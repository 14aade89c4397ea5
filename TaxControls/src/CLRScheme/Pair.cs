namespace CLRScheme
{
   /// <summary>
   /// A cons cell. Lists are chains of pairs ending in null, the empty list.
   /// </summary>
   internal class Pair
   {
      public object First;
      public object Rest;

      public Pair(object first, object rest)
      {
         this.First = first;
         this.Rest = rest;
      }
   }
}
