/*
 * Holds one tax rule: descriptive metadata, an expression tree, and Scheme code for a formula,
 * optional before and after scripts, and home and work rules. Read loads it from a binary stream,
 * where an optional colon-separated comment fills most metadata, or the internal constructor
 * builds it from edited values. Value computes the amount on the control's shared Scheme
 * interpreter after SetSchemeEnv binds the control's inputs as globals, preferring the Scheme
 * formula and falling back to the expression tree. EvalWorkRule and EvalHomeRule evaluate the
 * rules, parsing them lazily into cached S-expressions.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace TaxControls
{
    /// <summary>
    /// Represents a business rule (Tax).
    /// </summary>
    public class Tax
    {
        protected string _name = string.Empty;
        protected string _instructions = string.Empty;
        protected string _xmlinstructions = string.Empty;
        protected string _published = string.Empty;
        protected string _taxtype = string.Empty;
        protected bool _withheld = false;
        protected bool _roundingrequired = false;
        protected bool _nonresident = false;
        protected bool _roundingoptional = false;
        protected string _zip = string.Empty;
        protected DateTime _effectivedate = new DateTime();
        protected string _homezip = string.Empty;
        protected string _homepazip = string.Empty;
        /// <summary>
        /// _before and _after hold Scheme code that Value runs around the calculation; an _after of
        /// exactly "0" marks the tax as discontinued.
        /// </summary>
        internal string _before = string.Empty;
        internal string _after = string.Empty;
        protected long _psd = 0;
        internal string _stateexempttag = string.Empty;
        internal string _misctag = string.Empty;
        internal string _auxtag = string.Empty;
        /// <summary>
        /// _offset and _compiled change only together, from an Id entry in the comment that parses
        /// as an unsigned integer.
        /// </summary>
        internal uint _offset = 0;
        internal bool _compiled = false;
        protected string _homerule = string.Empty;
        protected string _workrule = string.Empty;
        protected string _scheme_formula = string.Empty;
        /// <summary>
        /// Expression tree used when there is no Scheme formula or evaluating the formula throws.
        /// </summary>
        internal ContainerExpression _container = new ContainerExpression();

        /// <summary>
        /// Parsed work and home rules, filled on first use by MakeSexps; null means the rule text
        /// is parsed again on the next evaluation.
        /// </summary>
        protected object _worksexp = null;
        protected object _homesexp = null;


        public Tax()
        {
        }

        public Tax(string name)
        {
            _name = name;
        }

        // constructor for Modifying

        internal Tax(string name, string formula, string xml, string pub,
            string taxtype, bool withheld, bool rnd_req, bool rnd_opt, string zip,
            string effective, bool nonres, string homerule, string workrule,
            string before, string after, ContainerExpression con)
        {
            _name = name;
            _scheme_formula = formula;
            _xmlinstructions = xml;
            _published = pub;
            _taxtype = taxtype;
            _withheld = withheld;
            _roundingrequired = rnd_req;
            _roundingoptional = rnd_opt;
            _zip = zip;
            _effectivedate = Taxes.string2date(effective);
            _nonresident = nonres;
            _homerule = homerule;
            _workrule = workrule;
            _before = before;
            _after = after;
            _container = con;
            // Clearing the cached rules makes the next EvalWorkRule or EvalHomeRule parse the new
            // rule text.
            _homesexp = null;
            _worksexp = null;
            // Must follow the assignment of _xmlinstructions, since the plain instructions, and so
            // Title and the instruction lookups, are built from it.
            _instructions = GetInstructions();
        }


        internal void MakeSexps(CLRScheme.Scheme sc)
        {
            // An empty home rule defaults to #f and an empty work rule to #t, and the default is
            // written back into the field, so HomeRule and WorkRule return it afterwards.
            if (_homerule == null || _homerule == string.Empty)
            {
                // a normal var rule 
                _homerule = "#f";
            }
            _homesexp = CLRScheme.Scheme.ReadString(_homerule);
            if (_workrule == null || _workrule == string.Empty)
            {
                _workrule = "#t";
            }
            _worksexp = CLRScheme.Scheme.ReadString(_workrule);

        }
        private bool ReadBool(BinaryReader b)
        {
            // Any nonzero UInt16 reads as true.
            UInt16 number = b.ReadUInt16();
            if (number == 0)
            {
                return false;
            }
            return true;
        }
        private void HandleComment(BinaryReader b)
        {
            // The comment is a list of key=value entries separated by ':'; for example
            // "Psd=42:Nonresident" sets _psd to 42 and _nonresident to true. Keys are
            // case-sensitive, Nonresident and RoundingOptional act by their presence alone, and
            // WorkOverride and unknown keys are ignored.
            string comments = Util.GetString(b);
            Regex regex = new Regex(":");
            string[] entries = regex.Split(comments);
            Regex eqregex = new Regex("=");
            foreach (string entry in entries)
            {
                string[] tokens = eqregex.Split(entry);
                string token = tokens[0];
                if (token != null)
                {
                    switch (token)
                    {
                        case "Zip":
                            _zip = tokens[1];
                            break;
                        case "Nonresident":
                            _nonresident = true;
                            break;
                        case "RoundingOptional":
                            _roundingoptional = true;
                            break;
                        case "EffectiveDate":
                            // Parsed with the invariant culture, so every machine reads the
                            // same date.
                            _effectivedate = System.DateTime.Parse(tokens[1], System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case "HomeZip":
                            _homezip = tokens[1];
                            break;
                        case "HomePAZip":
                            _homepazip = tokens[1];
                            break;
                        case "Before":
                            _before = tokens[1];
                            break;
                        case "After":
                            _after = tokens[1];
                            break;
                        case "HomeRule":
                            _homerule = tokens[1];
                            break;
                        case "WorkRule":
                            _workrule = tokens[1];
                            break;
                        case "Formula":
                            _scheme_formula = tokens[1];
                            break;
                        case "SETag":
                            _stateexempttag = tokens[1];
                            break;
                        case "MiscTag":
                            _misctag = tokens[1];
                            break;
                        case "AuxTag":
                            _auxtag = tokens[1];
                            break;
                        case "Psd":
                            // Int64.Parse throws on text that is not a whole number, and the
                            // exception leaves Read.
                            _psd = Int64.Parse(tokens[1]);
                            break;
                        case "Id":
                            // extra internal stuff
                            try
                            {
                                // A value that does not parse is swallowed, leaving _offset and
                                // _compiled unchanged.
                                _offset = UInt32.Parse(tokens[1]);
                                _compiled = true;
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        case "WorkOverride":
                            break;


                    }
                }
            }
        }
        public void Read(BinaryReader b)
        {
            // Fields come in a fixed order: name, instructions, XML instructions, published, tax
            // type, then the withheld and rounding-required flags.
            _name = Util.GetString(b);
            _instructions = Util.GetString(b);
            _xmlinstructions = Util.GetString(b);
            _published = Util.GetString(b);
            _taxtype = Util.GetString(b);
            _withheld = ReadBool(b);
            _roundingrequired = ReadBool(b);
            // Reset before the comment is read, so these end up true only when the comment names
            // them.
            _nonresident = false;
            _roundingoptional = false;
            // A section tag follows; an optional Comment section may come before the required
            // ContainerExpression, and any other tag raises TaxControlException.
            string desc = Util.GetString(b);
            if (desc == "Comment")
            {
                HandleComment(b);
                desc = Util.GetString(b);
            }
            if (desc != "ContainerExpression")
            {
                throw new TaxControlException("Invalid tax file");
            }

            _container.Read(b);
        }

        private string findString(string needle)
        {
            // Environment.NewLine is the split pattern, so lines must use the platform line
            // ending, as GetInstructions writes them.
            Regex regex = new Regex(Environment.NewLine);
            string[] lines = regex.Split(_instructions);
            foreach (string aLine in lines)
            {
                // The prefix match ignores case and the text after the prefix is returned as is;
                // with no match the result is empty. For example the line "Auxiliary: 5%" with
                // needle "Auxiliary: " gives "5%".
                if (aLine.ToLower().StartsWith(needle.ToLower()))
                {
                    int index = needle.Length;
                    return aLine.Substring(index);
                }
            }
            return string.Empty;
        }

        public string Title
        {
            get
            {
                Regex regex = new Regex(Environment.NewLine);
                string[] lines = regex.Split(_instructions);
                // Regex.Split returns at least one element, so empty instructions give an empty
                // title.
                if (lines.Length > 0)
                {
                    return lines[0];
                }
                return string.Empty;
            }
        }

        public string StateExemptionInstructions
        {
            get
            {
                return findString("StateExemptions: ");
            }
        }
        public string MiscellaneousInstructions
        {
            get
            {
                return findString("Miscellaneous: ");
            }
        }
        public string AuxiliaryInstructions
        {
            get
            {
                return findString("Auxiliary: ");
            }
        }


        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Instructions
        {
            get
            {
                // Rebuilt from the XML instructions on each read, while Title and the lookups use
                // _instructions, which Read loads straight from the stream.
                return GetInstructions();
            }
        }

        public string XMLInstructions
        {
            get
            {
                return _xmlinstructions;
            }
        }
        public string Published
        {
            get
            {
                return _published;
            }
        }

        public string StateExemptionTag
        {
            get
            {
                return _stateexempttag;
            }
        }

        public string MiscellaneousTag
        {
            get
            {
                return _misctag;
            }
        }
        public string AuxiliaryTag
        {
            get
            {
                return _auxtag;
            }
        }

        public bool Nonresident
        {
            get
            {
                return _nonresident;
            }
        }

        public long Psd
        {
            get
            {
                return _psd;
            }
        }

        internal void SetPublished(string value)
        {
            _published = value;
        }
        internal void SetBeforeRule(string value)
        {
            _before = value;
        }

        internal void SetAfterRule(string value)
        {
            _after = value;
        }
        public DateTime EffectiveDate
        {
            get
            {
                return _effectivedate;
            }
        }

        internal void SetEffectiveDate(DateTime value)
        {
            _effectivedate = value;
        }

        public string TaxType
        {
            get
            {
                return _taxtype;
            }
            set
            {
                _taxtype = value;
            }
        }

        public string SchemeFormula
        {
            get
            {
                return _scheme_formula;
            }
            set
            {
                _scheme_formula = value;
            }
        }
        public bool RoundingRequired
        {
            get
            {
                return _roundingrequired;
            }
        }

        public bool Withheld
        {
            get
            {
                return _withheld;
            }
        }

        public bool Generic
        {
            get
            {
                return (_zip == string.Empty && _taxtype != "F");
            }
        }

        public bool Discontinued
        {
            get
            {
                return _after == "0";
            }
        }

        public bool RoundingOptional
        {
            get
            {
                return _roundingoptional;
            }
        }
        public string Zip
        {
            get
            {
                return _zip;
            }
            set
            {
                _zip = value;
            }
        }
        internal string HomeRule
        {
            get
            {
                return _homerule;
            }
            set
            {
                _homerule = value;
            }
        }
        internal string WorkRule
        {
            get
            {
                return _workrule;
            }
            set
            {
                _workrule = value;
            }
        }

        // rules take a tax+environment
        internal object EvalWorkRule(CLRScheme.Scheme sc, CLRScheme.Environment env)
        {
            // The rule runs in a child of env where *using-workrule?* is #t and *current-tax* is
            // this tax as a Scheme vector, so rule code can read which side is evaluated and for
            // which tax.
            object formals = CLRScheme.SchemeUtils.Cons("*using-workrule?*", CLRScheme.SchemeUtils.List("*current-tax*"));
            object values = CLRScheme.SchemeUtils.Cons(CLRScheme.SchemeUtils.TRUE, CLRScheme.SchemeUtils.List(CLRScheme.SchemeUtils.MakeTaxVector(this)));
            CLRScheme.Environment e2 = new CLRScheme.Environment(formals, values, env);
            object ret = false;
            // Taxes of type "P" skip the rule and return boxed false.
            if (_taxtype != "P")
            {
                if (_worksexp == null)
                {
                    // MakeSexps parses both rules, so this also fills the home rule cache.
                    MakeSexps(sc);
                }
                ret = sc.Eval(_worksexp, e2);
            }

            return ret;
        }

        internal object EvalHomeRule(CLRScheme.Scheme sc, CLRScheme.Environment env)
        {
            object formals = CLRScheme.SchemeUtils.Cons("*using-workrule?*", CLRScheme.SchemeUtils.List("*current-tax*"));
            // Same binding as EvalWorkRule except that *using-workrule?* is #f; an empty home rule
            // evaluates to #f.
            object values = CLRScheme.SchemeUtils.Cons(CLRScheme.SchemeUtils.FALSE, CLRScheme.SchemeUtils.List(CLRScheme.SchemeUtils.MakeTaxVector(this)));
            CLRScheme.Environment e2 = new CLRScheme.Environment(formals, values, env);
            object ret = false;
            if (_taxtype != "P")
            {

                if (_homesexp == null)
                {
                    MakeSexps(sc);
                }

                ret = sc.Eval(_homesexp, e2);

            }
            return ret;
        }



        // Value()
        internal double Value(CTaxControl tc)
        {
            // save auxiliary and miscellaneous
            double aux = tc.Auxiliary;
            double misc = tc.Miscellaneous;
            // Publishes the control's current inputs, including the saved auxiliary and
            // miscellaneous values, as globals before any script runs.
            CLRScheme.Scheme sc = SetSchemeEnv(tc);
            if (_before.Length > 0)
            {
                // The before script runs only for its side effects; its result is discarded.
                sc.EvalString(_before);
            }
            double d = 0.0;
            if (_scheme_formula.Length > 0)
            {
                try
                {
                    // SchemeUtils.Num converts the formula result; any exception is printed to the
                    // console and the expression tree supplies the amount instead.
                    d = CLRScheme.SchemeUtils.Num(sc.EvalString(_scheme_formula));
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine("exception: {0} > {1}", e.Message, _scheme_formula);
                    d = _container.GetValue(tc, this);
                }
            }
            else
            {
                d = _container.GetValue(tc, this);
            }
            if (_after.Length > 0)
            {
                // Formatted with the invariant culture, which the Scheme reader parses.
                sc.EvalString("(set! *taxamount* " + d.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
                // The after script sees the amount before negatives are clamped, and Value does
                // not read *taxamount* back, so d is unchanged by it.
                sc.EvalString(_after);
            }
            // Restoring these undoes any change made to the control's auxiliary and miscellaneous
            // values during the calculation.
            tc.Auxiliary = aux;
            tc.Miscellaneous = misc;
            // Negative amounts are reported as 0, so a formula giving -12.5 returns 0.
            if (d < 0)
                d = 0;
            return d;
        }

        internal CLRScheme.Scheme SetSchemeEnv(CTaxControl tc)
        {
            // Every tax uses the control's single interpreter, so each call overwrites these
            // globals with the control's current values; Value calls this before its scripts so
            // they read this control's inputs.
            CLRScheme.Scheme sc = tc._sc;
            sc.Define("*taxcontrol*", tc);
            sc.Define("*earnings*", tc.Earnings);
            sc.Define("*ytdearnings*", tc.YTDEarnings);
            sc.Define("*ytd-tax*", tc.YTDTax);
            sc.Define("*payperiodsperyear*", tc.PayPeriodsPerYear);
            sc.Define("*auxiliary*", tc.Auxiliary);
            sc.Define("*miscellaneous*", tc.Miscellaneous);
            sc.Define("*filingstatus*", (int)tc.FilingStatus);
            sc.Define("*exemptions*", tc.Exemptions);
            sc.Define("*stateexemptions*", tc.StateExemptions);
            sc.Define("*supplemental*", tc.Supplemental);
            sc.Define("*unemployment-rate*", tc.UnemploymentRate);
            sc.Define("*pay-date*", Util.Date2Int(tc.PayDate));
            return sc;
        }

        internal ContainerExpression Expression
        {
            get
            {
                return _container;
            }
            set
            {
                _container = value;
            }
        }
        private string GetInstructions()
        {
            // Reads a flat run of <tag>body</tag> elements: the tag name runs from the second
            // character to '>', the body to the next "</", and the closing tag is skipped. A title
            // body becomes its own line and any other element becomes "tag: body"; for example
            // "<title>Local</title><Auxiliary>5%</Auxiliary>" gives "Local" and "Auxiliary: 5%",
            // each followed by a newline. Text without a '>' ends the scan.
            string remainder = _xmlinstructions;
            string format = string.Empty;
            remainder = remainder.Trim();
            int idx;
            while (remainder.Length > 0)
            {
                idx = remainder.IndexOf(">");
                if (idx < 0) break;
                // Elements cannot nest, since each body stops at the first closing tag.
                string token = remainder.Substring(1, (idx - 1));
                remainder = remainder.Substring(idx + 1);
                idx = remainder.IndexOf("</");
                string body = remainder.Substring(0, idx);
                remainder = remainder.Substring(idx);
                idx = remainder.IndexOf(">");
                remainder = remainder.Substring(idx + 1);
                remainder = remainder.Trim();
                if (token == "title")
                {
                    format += body + Environment.NewLine;
                }
                else
                {
                    format += token + ": " + body + Environment.NewLine;
                }
            }
            return format;
        }


    }
}
