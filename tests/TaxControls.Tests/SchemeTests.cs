/*
 * Drives the CLRScheme interpreter directly, without a tax file: the reader, macros and
 * quasiquote, let forms, continuations, errors, and the zip, hashtable and date-selection
 * procedures defined in it. xUnit builds a new class instance per test, so each test gets a fresh
 * Scheme and no definitions carry over.
 */
using System;
using System.Collections;
using CLRScheme;
using Xunit;

namespace TaxControls.Tests
{
   public class SchemeTests
   {
      private readonly Scheme sc = new Scheme();

      private string Show(string code)
      {
         // Every form in the string runs and only the last value is printed, which the
         // define-then-use strings below rely on.
         return SchemeUtils.Stringify(sc.EvalString(code));
      }

      [Fact]
      public void ReaderReadsStringsCharactersDottedListsAndQuoteForms()
      {
         object s = Scheme.ReadString("\"a \\\"b\\\" \\\\ c\\nd\"");
         // Strings read as char arrays, with the quote, backslash and newline escapes decoded.
         Assert.Equal("a \"b\" \\ c\nd", new string((char[])s));
         // Only the first datum is read, and the text after it is dropped.
         Assert.Equal("(a b . c)", SchemeUtils.Stringify(Scheme.ReadString("(a b . c) ignored")));
         Assert.Equal("(quote x)", SchemeUtils.Stringify(Scheme.ReadString("'x")));
         Assert.Equal("(quasiquote (a (unquote b) (unquote-splicing c)))", SchemeUtils.Stringify(Scheme.ReadString("`(a ,b ,@c)")));
         Assert.Equal("#t", Show("(and (char=? #\\- (string-ref \"a-b\" 1)) (equal? (list #\\space #\\,) (string->list \" ,\")))"));
         // The line comment is skipped, and the number comes back as a double.
         Assert.Equal(-2.5, sc.EvalString("; comment\n -2.5"));
         Assert.Equal("(#t #f Sym)", Show("'(#t #f Sym)"));
      }

      [Fact]
      public void MacrosAndQuasiquoteSplice()
      {
         Assert.Equal("(1 2 3 4)", Show("(let ((x '(2 3))) `(1 ,@x ,(+ 2 2)))"));
         sc.EvalString("(define swap! (macro (a b) `(let ((tmp ,a)) (set! ,a ,b) (set! ,b tmp))))");
         Assert.Equal("(2 1)", Show("(define p 1) (define q 2) (swap! p q) (list p q)"));
         Assert.Equal("3", Show("(or #f (+ 1 2))"));
         Assert.Equal("#f", Show("(and 1 #f 3)"));
      }

      [Fact]
      public void LetForms()
      {
         Assert.Equal("10000", Show("(let loop ((i 0)) (if (< i 10000) (loop (+ i 1)) i))"));
         Assert.Equal("#t", Show("(letrec ((ev? (lambda (n) (if (= n 0) #t (od? (- n 1))))) (od? (lambda (n) (if (= n 0) #f (ev? (- n 1)))))) (ev? 100))"));
         Assert.Equal("3", Show("(let* ((a 1) (b (+ a 2))) b)"));
         Assert.Equal("(vowel other)", Show("(map (lambda (c) (case c ((#\\a #\\e) 'vowel) (else 'other))) (list #\\e #\\z))"));
         Assert.Equal("6", Show("(define (f . xs) (apply + xs)) (f 1 2 3)"));
      }

      [Fact]
      public void ContinuationEscapes()
      {
         // The continuation is called at 2, leaving map before it reaches 3, so call/cc returns 2
         // instead of a list.
         Assert.Equal("2", Show("(call/cc (lambda (k) (map (lambda (x) (if (= x 2) (k x) x)) '(1 2 3))))"));
         Assert.Equal("5", Show("(+ 1 (call/cc (lambda (k) 4)))"));
      }

      [Fact]
      public void ZipHelpers()
      {
         // The empty piece after the trailing dash is dropped, and the others come back as
         // numbers.
         Assert.Equal("(1 3)", Show("(string-split #\\- \"1-3-\")"));
         // A dashed range becomes a two-element list, and a single zip becomes a one-element list.
         Assert.Equal("((15000 15299) (16001))", Show("(zip->zlist \"15000-15299,16001\")"));
         Assert.Equal("(#t #t #f)", Show("(map (lambda (z) (numeric-zip-within z (zip->zlist \"15000-15299,16001\"))) '(15217 16001 15300))"));
      }

      [Fact]
      public void HashtableLookups()
      {
         Hashtable zips = new Hashtable();
         zips[15217] = SchemeUtils.List("PA".ToCharArray());
         Hashtable taxes = new Hashtable();
         taxes["pa"] = "found";
         sc.Define("zips", zips);
         sc.Define("taxes", taxes);
         Assert.Equal("(PA)", Show("(hashtable-get zips 15217)"));
         Assert.Equal("#f", Show("(hashtable-get zips 15218)"));
         // The key is stored as "pa", so the name is lower-cased before the lookup.
         Assert.Equal("found", Show("(hashtable-gets taxes (string-downcase \"PA\"))"));
         Assert.Equal("#f", Show("(hashtable-gets taxes \"ny\")"));
         sc.Define("*zips*", zips);
         sc.Define("*companyzip*", 15218.0);
         // With the company zip 15218 absent from *zips*, unemploymenttax gives #f.
         Assert.Equal("#f", Show("(unemploymenttax)"));
      }

      [Fact]
      public void SelectTaxByDateTakesNewestOnOrBeforeTheDate()
      {
         // Each version is a vector whose index 2 holds a yyyymmdd date, listed newest first.
         sc.Define("versions", SchemeUtils.List(new object[] { "new", null, 20250101.0 }, new object[] { "old", null, 20240101.0 }));
         Assert.Equal("new", Show("(vector-ref (select-tax-by-date versions 20250601) 0)"));
         Assert.Equal("old", Show("(vector-ref (select-tax-by-date versions 20241231) 0)"));
         // A date before every version still yields the last, oldest entry.
         Assert.Equal("old", Show("(vector-ref (select-tax-by-date versions 20230101) 0)"));
      }

      [Fact]
      public void UnboundSymbolAndErrorRaise()
      {
         Assert.Contains("nosuch", Assert.ThrowsAny<Exception>(() => sc.EvalString("(+ 1 nosuch)")).Message);
         Assert.Equal("bad syntax in case 1", Assert.ThrowsAny<Exception>(() => sc.EvalString("(case 1 1)")).Message);
      }
   }
}
