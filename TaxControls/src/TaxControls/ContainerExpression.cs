/*
 * A formula node that folds an ordered list of child expressions into one number: starting from 0,
 * each child's operator combines the total so far with that child's value. Children come from the
 * constructors, from AddChild, or from a binary stream whose type tags ContainerRead maps to
 * concrete Expression classes, recursing through nested containers. GetValue computes with
 * CTaxControl data, and GetSchemeValue runs the same fold over Scheme values.
 */
namespace TaxControls
{
   using System.Collections;
   using System.Text;
   using System.IO;
   using CLRScheme;
   internal class ContainerExpression : Expression
   {
      protected string _name;
      /// <summary>
      /// Child order is evaluation order; the first child's operator is applied to the starting 0.
      /// </summary>
      protected ArrayList _children = new ArrayList();

      public ContainerExpression()
      {
      }

      /// <summary>
      /// _children stays the empty list from its initializer, ready for AddChild.
      /// </summary>
      public ContainerExpression(string name, Operator op)
      {
         _name = name;
         _op = op;
      }

      public ContainerExpression(string name, ArrayList kids)
      {
         _name = name;
         // The caller's list is stored, not copied, so later changes to it show here.
         _children = kids;
      }

      public ContainerExpression(Operator op, ArrayList kids)
      {
         _op = op;
         _children = kids;
      }

      public ContainerExpression(Operator op, Expression kid1)
      {
         _op = op;
         _children = new ArrayList();
         _children.Add(kid1);
      }

      public ContainerExpression(Operator op, Expression kid1, Expression kid2)
      {
         _op = op;
         _children = new ArrayList();
         _children.Add(kid1);
         _children.Add(kid2);
      }

      public ContainerExpression(Operator op, Expression kid1, Expression kid2, Expression kid3)
      {
         _op = op;
         _children = new ArrayList();
         _children.Add(kid1);
         _children.Add(kid2);
         _children.Add(kid3);
      }

      public ContainerExpression(Operator op, Expression kid1, Expression kid2, Expression kid3, Expression kid4)
      {
         _op = op;
         _children = new ArrayList();
         _children.Add(kid1);
         _children.Add(kid2);
         _children.Add(kid3);
         _children.Add(kid4);
      }

      public ContainerExpression(Operator op, Expression kid1, Expression kid2, Expression kid3, Expression kid4, Expression kid5)
      {
         _op = op;
         _children = new ArrayList();
         _children.Add(kid1);
         _children.Add(kid2);
         _children.Add(kid3);
         _children.Add(kid4);
         _children.Add(kid5);
      }

      public ContainerExpression(Operator op, Expression kid1, Expression kid2, Expression kid3, Expression kid4, Expression kid5, Expression kid6)
      {
         _op = op;
         _children = new ArrayList();
         _children.Add(kid1);
         _children.Add(kid2);
         _children.Add(kid3);
         _children.Add(kid4);
         _children.Add(kid5);
         _children.Add(kid6);

      }

      public ContainerExpression(Operator op, Expression kid1, Expression kid2, Expression kid3, Expression kid4, Expression kid5, Expression kid6, Expression kid7)
      {
         _op = op;
         _children = new ArrayList();
         _children.Add(kid1);
         _children.Add(kid2);
         _children.Add(kid3);
         _children.Add(kid4);
         _children.Add(kid5);
         _children.Add(kid6);
         _children.Add(kid7);
      }

      public ContainerExpression(Operator op, Expression kid1, Expression kid2, Expression kid3, Expression kid4, Expression kid5, Expression kid6, Expression kid7, Expression kid8)
      {
         _op = op;
         _children = new ArrayList();
         _children.Add(kid1);
         _children.Add(kid2);
         _children.Add(kid3);
         _children.Add(kid4);
         _children.Add(kid5);
         _children.Add(kid6);
         _children.Add(kid7);
         _children.Add(kid8);
      }

      /// <summary>
      /// The child is appended, so it is applied last in the fold.
      /// </summary>
      public void AddChild(Expression e)
      {
         _children.Add(e);
      }

      public override void Read(BinaryReader b)
      {
         _name = Util.GetString(b);
         _op = new Operator();
         _op.Read(b);
         // A 16-bit value between the operator and the children is read and ignored.
         b.ReadUInt16();
         ContainerRead(b);
      }

      /// <summary>
      /// Expects a 16-bit child count, then for each child a type-name string followed by that
      /// type's own data.
      /// </summary>
      protected void ContainerRead(BinaryReader b)
      {
         ushort childcount = b.ReadUInt16();
         for (int i = 0; i < childcount; i++)
         {
            string t = Util.GetString(b);
            Expression it = null;
            // A null name, or any name outside the six listed, leaves it null and aborts the whole
            // read.
            if (t != null)
            {

               switch (t)
               {
                  case "AmountExpression":
                     it = new AmountExpression();
                     break;
                  case "EmployeeFieldExpression":
                     it = new EmployeeFieldExpression();
                     break;
                  case "ContainerExpression":
                     it = new ContainerExpression();
                     break;
                  case "TableExpression":
                     it = new TableExpression();
                     break;
                  case "IfExpression":
                     it = new IfExpression();
                     break;
                  case "ReferenceExpression":
                     it = new ReferenceExpression();
                     break;
               }
            }
            if (it == null)
            {
               throw new TaxControlException("Invalid tax file");
            }
            else
            {
               // Each child reads its own data before the next type name is read, so nested
               // containers consume their whole subtrees first.
               it.Read(b);
               _children.Add(it);
            }
         }
      }

      public override double GetValue(CTaxControl tc, Tax pTax)
      {
         // Trace with two children: r = op1.Results(0, v1), then r = op2.Results(r, v2); with no
         // children the result is 0.
         double r = 0.0;
         for (int i = 0; i < _children.Count; i++)
         {
            Expression child = (Expression)_children[i];
            r = child.Operate(tc, r, pTax);
         }
         return r;
      }

      public override object GetSchemeValue(Scheme sc)
      {
         // Same fold as GetValue, but over Scheme numbers; an empty container yields Scheme 0.0.
         object r = SchemeUtils.Num(0.0);
         for (int i = 0; i < _children.Count; i++)
         {
            Expression kid = (Expression)_children[i];
            r = kid.SchemeOperate(sc, r);
         }
         return r;
      }

      public string Name
      {
         get
         {
            return _name;
         }
      }
   }

}
