/*
 * Turns source text into Scheme data. A single cursor, pos, is shared by every method and only
 * moves forward through text, apart from one step back before an atom. Read skips white space and
 * ';' comments, then chooses by the first character: a list, a quote mark that wraps the next
 * datum as (quote x), (quasiquote x), (unquote x) or (unquote-splicing x), a string, a '#' form,
 * or a token read as a number or symbol. Nested reads go through ReadDatum, which turns an early
 * end of text into an error. Strings come back as char[], symbols as C# strings and numbers as
 * double.
 */
using System;
using System.Globalization;
using System.Text;

namespace CLRScheme
{
   /// <summary>
   /// The reader: turns text into Scheme data, one datum for each call of Read.
   /// </summary>
   internal class InputPort
   {
      /// <summary>
      /// A fresh object compared by reference, so no datum the reader builds can be equal to it.
      /// </summary>
      public static readonly object EOF = new object();

      private string text;
      /// <summary>
      /// Index of the next unread character.
      /// </summary>
      private int pos;

      public InputPort(string text)
      {
         // Null text is read as empty text, so the first Read returns EOF.
         this.text = text ?? string.Empty;
      }

      /// <summary>
      /// The next datum, or EOF when only white space and comments are left.
      /// </summary>
      public object Read()
      {
         SkipSpace();
         if (pos >= text.Length)
         {
            return EOF;
         }
         char c = text[pos++];
         switch (c)
         {
            case '(':
               return ReadList();
            // A ')' that closes a list is consumed inside ReadList, so one that reaches Read has
            // no open list.
            case ')':
               throw new Exception("Unexpected )");
            case '\'':
               return SchemeUtils.List("quote", ReadDatum());
            case '`':
               return SchemeUtils.List("quasiquote", ReadDatum());
            // The character after the comma is checked before it is consumed, so ",@x" gives
            // (unquote-splicing x) and ",x" gives (unquote x).
            case ',':
               if (pos < text.Length && text[pos] == '@')
               {
                  pos++;
                  return SchemeUtils.List("unquote-splicing", ReadDatum());
               }
               return SchemeUtils.List("unquote", ReadDatum());
            case '"':
               return ReadString();
            case '#':
               return ReadHash();
         }
         // Steps back so the first character becomes part of the token. The cases above and
         // SkipSpace mean that c is never a delimiter here, so Token returns at least one
         // character and ReadAtom's token[0] has something to read.
         pos--;
         return ReadAtom(Token());
      }

      private object ReadDatum()
      {
         object x = Read();
         if (x == EOF)
         {
            throw new Exception("Unexpected end of input");
         }
         return x;
      }

      /// <summary>
      /// New pairs are linked at the tail so elements keep their order. "()" returns null, the
      /// empty list.
      /// </summary>
      private object ReadList()
      {
         Pair head = null;
         Pair tail = null;
         while (true)
         {
            SkipSpace();
            if (pos >= text.Length)
            {
               throw new Exception("Unexpected end of input");
            }
            if (text[pos] == ')')
            {
               pos++;
               return head;
            }
            // A dot counts as the pair marker only after at least one element and only when a
            // delimiter or the end of text follows it. "(a . b)" gives Pair(a, b), while ".5"
            // inside a list is read as a number.
            if (text[pos] == '.' && tail != null && (pos + 1 == text.Length || IsDelimiter(text[pos + 1])))
            {
               pos++;
               tail.Rest = ReadDatum();
               SkipSpace();
               if (pos >= text.Length || text[pos++] != ')')
               {
                  throw new Exception("Expected ) after a dotted pair");
               }
               return head;
            }
            Pair p = new Pair(ReadDatum(), null);
            if (head == null)
            {
               head = p;
            }
            else
            {
               tail.Rest = p;
            }
            tail = p;
         }
      }

      private object ReadString()
      {
         StringBuilder sb = new StringBuilder();
         while (true)
         {
            if (pos >= text.Length)
            {
               throw new Exception("Unterminated string");
            }
            char c = text[pos++];
            if (c == '"')
            {
               return SchemeUtils.Str(sb.ToString().ToCharArray());
            }
            // After a backslash, 'n' becomes a newline and any other character is kept as it is,
            // so \" and \\ give " and \.
            if (c == '\\' && pos < text.Length)
            {
               c = text[pos++];
               if (c == 'n')
               {
                  c = '\n';
               }
            }
            sb.Append(c);
         }
      }

      private object ReadHash()
      {
         if (pos < text.Length && text[pos] == '\\')
         {
            // The first character is taken whatever it is, so #\( and #\, work; a longer name
            // follows up to the next delimiter.
            pos++;
            string name = text[pos++] + Token();
            if (name.Length == 1)
            {
               return name[0];
            }
            // Names are compared without regard to case, so #\Space and #\space both give ' '.
            switch (name.ToLowerInvariant())
            {
               case "space":
                  return ' ';
               case "newline":
                  return '\n';
               case "tab":
                  return '\t';
            }
            throw new Exception("Unknown character #\\" + name);
         }
         string token = Token();
         // Only the exact tokens "t" and "f" are accepted, so #T and #true are errors.
         if (token == "t")
         {
            return SchemeUtils.TRUE;
         }
         if (token == "f")
         {
            return SchemeUtils.FALSE;
         }
         throw new Exception("Unknown syntax #" + token);
      }

      private static object ReadAtom(string token)
      {
         char c = token[0];
         // A token counts as numeric if it starts with a digit, or with a sign or dot followed by
         // a digit or dot. "-" and "+" alone stay symbols and "-.5" gives -0.5. "1+" passes this
         // test but fails TryParse, so it becomes a symbol. The invariant culture keeps "1.5"
         // readable under any locale.
         bool numeric = char.IsDigit(c) || (token.Length > 1 && (c == '+' || c == '-' || c == '.') && (char.IsDigit(token[1]) || token[1] == '.'));
         double d;
         if (numeric && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
         {
            return d;
         }
         return token;
      }

      private string Token()
      {
         int start = pos;
         // Quote marks, commas and '#' are not delimiters, so "a'b" is read as a single token.
         while (pos < text.Length && !IsDelimiter(text[pos]))
         {
            pos++;
         }
         return text.Substring(start, pos - start);
      }

      private static bool IsDelimiter(char c)
      {
         return char.IsWhiteSpace(c) || c == '(' || c == ')' || c == '"' || c == ';';
      }

      private void SkipSpace()
      {
         while (pos < text.Length)
         {
            if (text[pos] == ';')
            {
               // The newline that ends the comment is left in place and is consumed as white space
               // on the next pass.
               while (pos < text.Length && text[pos] != '\n')
               {
                  pos++;
               }
            }
            else if (char.IsWhiteSpace(text[pos]))
            {
               pos++;
            }
            else
            {
               return;
            }
         }
      }
   }
}
