namespace TaxControls
{
   using CLRScheme;

   /// <summary>
   /// The five-argument constructor gives all three children: condition, then-branch, else-branch.
   /// </summary>
   internal partial class IfExpression : ContainerExpression
   {
      public IfExpression(string name, Operator op, Expression test, Expression thenexp, Expression elseexp)
         : base(name, op)
      {
         this.AddChild(test);
         this.AddChild(thenexp);
         this.AddChild(elseexp);
      }
   }

}
