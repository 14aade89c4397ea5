namespace TaxControls
{
   using CLRScheme;

   /// <summary>
   /// Expects exactly three children: condition, then-branch, else-branch.
   /// </summary>
   internal class IfExpression : ContainerExpression
   {
      public IfExpression()
      {

      }

      public IfExpression(string label, Operator slo, Expression left, Expression middle, Expression right)
         : base(label, slo)
      {
         this.AddChild(left);
         this.AddChild(middle);
         this.AddChild(right);
      }

      /// <summary>
      /// Only the chosen branch is evaluated, and any nonzero condition selects the second child;
      /// the children's own operators are not applied here.
      /// </summary>
      public override double GetValue(CTaxControl tc, Tax pTax)
      {
         Expression kid = (Expression)_children[0];
         if (kid.GetValue(tc, pTax) != 0d)
         {
            return ((Expression)_children[1]).GetValue(tc, pTax);
         }
         return ((Expression)_children[2]).GetValue(tc, pTax);
      }

      public override object GetSchemeValue(Scheme sc)
      {
         return base.SchemeOperate(sc, ((Expression)_children[2]).GetSchemeValue(sc));
      }

   }

}
