namespace TaxControls
{
   using CLRScheme;

   /// <summary>
   /// The five-argument constructor gives all three children: condition, then-branch, else-branch.
   /// </summary>
   internal partial class IfExpression : ContainerExpression
   {
      public IfExpression(string label, Operator slo, Expression left, Expression middle, Expression right)
         : base(label, slo)
      {
         this.AddChild(left);
         this.AddChild(middle);
         this.AddChild(right);
      }
   }

}
