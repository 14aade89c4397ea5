/*
 * Builds tax files byte by byte. The helpers append strings, expression nodes and tax records to
 * an in-memory writer, and Save wraps that body in a temp file between a length-prefixed header
 * and a length-prefixed trailing block. Each test writes a record count, then the records, with
 * each container's children right after its header. It then loads the file through
 * CTaxControl.DataFilename.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace TaxControls.Tests
{
   /// <summary>
   /// Writes tax files in the layout that TaxStore.Read and the Read methods of Tax and the
   /// Expression classes expect.
   /// </summary>
   public class BinaryFileTests
   {
      private readonly MemoryStream data = new MemoryStream();
      private readonly BinaryWriter w;

      public BinaryFileTests()
      {
         w = new BinaryWriter(data, Encoding.ASCII);
      }

      private void Str(string s)
      {
         // A string is a ushort length followed by that many ASCII bytes, with no terminator.
         w.Write((ushort)s.Length);
         w.Write(s.ToCharArray());
      }

      private void Node(string type, string name, opcode op)
      {
         Str(type);
         // Employee field nodes carry no name, so the operator follows the type string directly.
         if (type != "EmployeeFieldExpression")
         {
            Str(name);
         }
         w.Write((int)op);
      }

      private void Amount(opcode op, double amount)
      {
         Node("AmountExpression", "amount", op);
         // Fixed point scaled by 10000, which AmountExpression.Read divides back out; 100 is
         // written as 1000000.
         w.Write((long)(amount * 10000));
      }

      private void Field(opcode op, EmployeeField field)
      {
         Node("EmployeeFieldExpression", null, op);
         w.Write((uint)field);
      }

      /// <summary>
      /// A container's header: its name and operator, then the operand and child counts.
      /// </summary>
      private void Children(int count)
      {
         w.Write((ushort)count);
         w.Write((ushort)count);
      }

      /// <summary>
      /// Each record gets the same fixed strings after its name and one Comment property holding
      /// the key=value text. It ends with a plus-operator root container named after the tax, so
      /// the caller must write Children next.
      /// </summary>
      private void Tax(string name, string comment)
      {
         foreach (string s in new[] { name, "instructions", "<title>t</title>", "pub", "S" })
         {
            Str(s);
         }
         w.Write((ushort)1);
         w.Write((ushort)0);
         Str("Comment");
         Str(comment);
         Str("ContainerExpression");
         Str(name);
         w.Write((int)opcode.plus);
      }

      private string Save(byte[] trailing)
      {
         // A new name per file keeps tests and repeated runs from reading each other's files.
         string path = Path.Combine(Path.GetTempPath(), "binary" + Guid.NewGuid().ToString("N") + ".tax");
         byte[] header = Encoding.ASCII.GetBytes("SER1\0\u001f");
         using (BinaryWriter file = new BinaryWriter(File.Create(path)))
         {
            file.Write((ushort)header.Length);
            file.Write(header);
            file.Write(data.ToArray());
            file.Write((uint)trailing.Length);
            file.Write(trailing);
         }
         return path;
      }

      [Fact]
      public void ReadsEveryExpressionTypeAndPicksTheVersionByPayDate()
      {
         // Three records: Wage effective 2020, Base effective 2020, and Wage effective 2024.
         w.Write((ushort)3);
         Tax("Wage", "EffectiveDate=2020-01-01:Zip=15000-15002:SETag=Allowances:MiscTag=Extra:AuxTag=Hours:RoundingOptional:Nonresident:Psd=123:Id=7");
         Children(3);
         // (annual earnings - 10000) * 0.25 + 1000, then + 40 from the if's else branch, + Base.
         Node("TableExpression", "rates", opcode.plus);
         w.Write((ushort)2);
         foreach (double[] row in new[] { new[] { 0, 0.125, 0 }, new[] { 10000, 0.25, 1000 } })
         {
            // Each row is a long threshold, a float rate and a long plus amount, with both longs
            // scaled by 10000.
            w.Write((long)(row[0] * 10000));
            w.Write((float)row[1]);
            w.Write((long)(row[2] * 10000));
         }
         Node("ContainerExpression", "source", opcode.plus);
         Children(1);
         Field(opcode.plus, EmployeeField.Earnings);
         Node("IfExpression", "supplemental?", opcode.plus);
         Children(3);
         Field(opcode.plus, EmployeeField.Supplemental);
         Amount(opcode.plus, 100);
         Amount(opcode.plus, 40);
         Node("ReferenceExpression", "base", opcode.plus);
         Str("Base");
         Tax("Base", "EffectiveDate=2020-01-01");
         Children(1);
         Amount(opcode.plus, 25);
         Tax("Wage", "EffectiveDate=2024-01-01");
         Children(1);
         Amount(opcode.plus, 12);
         string path = Save(new byte[] { 1, 2, 3 });

         CTaxControl tc = new CTaxControl();
         tc.PayDate = new DateTime(2023, 6, 1);
         tc.DataFilename = path;
         tc.Earnings = 1500;
         tc.SelectedTax = "Wage";
         Assert.Equal("SER1", tc.Taxes.Serial);
         Assert.Equal(new byte[] { 1, 2, 3 }, TaxStore.GetBytes(path));
         // 1500 a period over 12 periods is 18000 a year, which reaches the 10000 row: 2000 + 1000
         // + 40 + 25 = 3065.
         Assert.Equal(3065.0 / 12, tc.TaxAmount(), 6);
         Tax t = tc.Taxes.Item("wage");
         Assert.Equal(new[] { "Allowances", "Extra", "Hours", "15000-15002" }, new[] { t.StateExemptionTag, t.MiscellaneousTag, t.AuxiliaryTag, t.Zip });
         Assert.True(t.RoundingOptional && t.Nonresident && t.Withheld && !t.RoundingRequired);
         Assert.Equal(123, t.Psd);
         // Moving PayDate into 2024 selects the newer Wage record without reloading; its 12 a year
         // gives 1 a period.
         tc.PayDate = new DateTime(2024, 6, 1);
         Assert.Equal(1, tc.TaxAmount(), 6);
      }

      [Fact]
      public void RejectsAnUnknownExpressionTypeAndAMissingFile()
      {
         w.Write((ushort)1);
         Tax("Bad", "EffectiveDate=2020-01-01");
         Children(1);
         Node("BogusExpression", "x", opcode.plus);
         string path = Save(new byte[0]);
         CTaxControl tc = new CTaxControl();
         // The unrecognised type name makes the whole load fail.
         Assert.Equal("Invalid tax file", Assert.Throws<TaxControlException>(() => tc.DataFilename = path).Message);
         Assert.Throws<TaxControlException>(() => tc.DataFilename = path + ".missing");
      }
   }
}
