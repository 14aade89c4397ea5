/*
 * Holds tax records for a CTaxControl, looked up case-insensitively by name; when several records
 * share a name, the newest one effective by the control's PayDate wins. Read takes the name table,
 * Scheme tax hash, serial and zip index from TaxStore's cache and chains this object's interpreter
 * to the file's. Those tables are therefore shared with every Taxes reading the same path, and
 * Add, Remove and RegisterZip change them for all. TaxNamesForZip runs each candidate tax's Scheme
 * work or home rule for two zips and returns the accepted names joined by commas.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using CLRScheme;

namespace TaxControls
{
public class Taxes : IEnumerable
{
	/// <summary>
	/// Lowercase trimmed name to either one Tax or an ArrayList of Tax sharing that name.
	/// </summary>
	internal Hashtable _taxes = new Hashtable();
	/// <summary>
	/// Lowercase name to a tax's Scheme form, or a Scheme list of them when names collide.
	/// </summary>
	internal Hashtable _taxhash = new Hashtable();
	/// <summary>
	/// Zip to the trimmed, case-kept names of the taxes covering it.
	/// </summary>
	internal Dictionary<int,HashSet<string>> _zip2names;
	internal CTaxControl _taxcontrol;
	internal Scheme _sc;
	private string _serial;

   /// <summary>
   /// Shared by all instances and filled on the first FromState call.
   /// </summary>
   private static Dictionary<string,int> _stateIndexes;

   /// <summary>
   /// Read keeps this fresh interpreter and chains its global environment to the loaded file's.
   /// </summary>
   internal Taxes(CTaxControl tc) {
		_taxcontrol = tc;
		_sc = new Scheme();
		_zip2names = new Dictionary<int,HashSet<string>>();
   }

   public CTaxControl TaxControl {
		get { return _taxcontrol; }
   }

   /// <summary>
   /// Counts distinct names, not records: several records under one name count once.
   /// </summary>
   public int Count {
		get { return _taxes.Keys.Count; }
	}

   /// <summary>
   /// GetTable must run first, because it loads the cache entry that GetTaxHash and GetZip2Names
   /// need and they throw without it. force affects only GetTable; GetScheme then finds the entry
   /// GetTable just stored.
   /// </summary>
   public void Read(string path, bool force=false) {
      _taxes = TaxStore.GetTable(path, this, force);
      _taxhash = TaxStore.GetTaxHash(path);
      _sc = TaxStore.GetScheme(path, _sc, this);
      _serial = TaxStore.GetSerial(path);
      _zip2names = TaxStore.GetZip2Names(path);
   }

   /// <summary>
   /// Same steps for data given as a stream. The name is the cache key, so two streams given the
   /// same name share one entry.
   /// </summary>
   public void Read(string name, Stream stream, bool force=false) {
      _taxes = TaxStore.GetTable(name, stream, this, force);
      _taxhash = TaxStore.GetTaxHash(name);
      _sc = TaxStore.GetScheme(name, _sc, this);
      _serial = TaxStore.GetSerial(name);
      _zip2names = TaxStore.GetZip2Names(name);
   }

   /// <summary>
   /// Same conversion as TaxStore.Zips2Lists, but over this instance's zip index, so it includes
   /// zips registered after loading.
   /// </summary>
   internal Hashtable Zips2Lists() {
      Hashtable ht = new Hashtable();
      foreach (var z in _zip2names.Keys) {
        HashSet<string> nl = _zip2names[z];
        object lst = null;
        if (nl != null) {
           System.Collections.IEnumerator ee = nl.GetEnumerator();
           while (ee.MoveNext()) {
             char[] cs = ((string) ee.Current).ToCharArray();
             lst = new Pair(SchemeUtils.Str(cs), lst);
           }
           ht[z] = lst;
        }
      }
      return ht;
   }

   public string Serial {
		get { return _serial; }
	}

   /// <summary>
   /// Concatenates the Name of each enumerated tax with no separator between names.
   /// </summary>
   public string Dump() {
     string ret = string.Empty;
     var en = GetEnumerator();
     while (en.MoveNext()) {
       Tax t = (Tax) en.Current;
       ret += t.Name;
     }
     return ret;
   }

   /// <summary>
   /// Split on "/", the parts are read as month, day, year. Any count other than three returns
   /// DateTime.MinValue; non-numeric or out-of-range parts throw.
   /// </summary>
   internal static DateTime string2date(string s) {
     DateTime d = new DateTime();
     Regex regex = new Regex("/");
     string[] sa = regex.Split(s);
     if (sa.Length == 3) {
        int year = Int32.Parse(sa[2]);
        int mon = Int32.Parse(sa[0]);
        int day = Int32.Parse(sa[1]);
        d = new DateTime(year, mon, day);
     }
     return d;
   }
   /// <summary>
   /// Only records effective on or before PayDate qualify, and the latest of them wins; on equal
   /// dates the earlier-listed record is kept. For effective dates e1 &lt; e2 &lt; e3 and a PayDate
   /// between e2 and e3, e2 is returned. If none qualify, the first record in the list is returned,
   /// not the oldest.
   /// </summary>
   internal Tax GetNewestBeforePayDate(ArrayList al) {
      // a key points to at least one value
      // qualify candidates based on PayDate
      // choose the newest effective date among qualified
      ArrayList qualified = new ArrayList();
      DateTime d = _taxcontrol.PayDate;
      Tax newest = null;
      for (int i = 0; i < al.Count; i++) {
        Tax t = (Tax) al[i];
        DateTime eff = t.EffectiveDate;
        if (eff <= d) {
           qualified.Add(t);
        }
     }
     if (qualified.Count == 0) {
       return (Tax) al[0];
     }
     if (qualified.Count == 1) {
       return (Tax) qualified[0];
     }

     newest = (Tax) qualified[0];
     DateTime newestDate = newest.EffectiveDate;
     for (int i = 1; i < qualified.Count; i++) {
       Tax t = (Tax) qualified[i];
       DateTime eff = t.EffectiveDate;
       if (eff > newestDate) {
         newest = t;
         newestDate = eff;
       }
     }
     return newest;
  }

   /// <summary>
   /// Case and surrounding spaces are ignored, matching how keys are stored.
   /// </summary>
   public bool Contains(string name) {
     return _taxes.Contains(name.ToLower().Trim());
   }

   /// <summary>
   /// Throws TaxControlException for an unknown name; a name with several records resolves by
   /// PayDate.
   /// </summary>
   public Tax Item(string name) {
		string key = name.ToLower().Trim();
		if (!_taxes.Contains(key)) {
			throw new TaxControlException(string.Format("Tax not found: {0}", name));
		}
		object o = _taxes[key];
		if ( o is ArrayList ) {
			return GetNewestBeforePayDate((ArrayList) o);
		}

		return (Tax) o;
   }

   public System.Collections.IEnumerator GetEnumerator() {
	   return new TaxEnumerator(_taxes, this);
   }


   /// <summary>
   /// Positions follow the Hashtable's enumeration order, not insertion order, and each position is
   /// a name rather than a record. n equal to Count passes the check and returns null.
   /// </summary>
   public Tax Item (int n) {
		if (n > _taxes.Count || n < 0) {
			System.Console.WriteLine("Tax.Item({0}), Count: {1}",
                                       n, _taxes.Count);
			throw new TaxControlException("Item: index out of bounds");
		}
		int ndx = 0;
		foreach (DictionaryEntry de in _taxes) {
			if (ndx++ == n) {
				object o = de.Value;
				if ( o is ArrayList ) {
					return GetNewestBeforePayDate((ArrayList) o);
				}
				else {
					return (Tax) o;
				}
			}
		}
		return null;
   }

   /// <summary>
   /// Buckets the tax as TaxStore.AddTax does but leaves the zip index and Scheme hash alone;
   /// RegisterZip updates those separately. After Read, the table is the cached one, so every Taxes
   /// sharing that path sees the addition.
   /// </summary>
   public void Add(Tax t) {
     Log.Write("Add: " + t.Name);
	  t.Name = t.Name.Trim();
	  string lowerkey = t.Name.ToLower();
	  if (_taxes.ContainsKey(lowerkey)) {
			ArrayList al = null;
			object v = _taxes[lowerkey];
			if (v is ArrayList)  {
				al = (ArrayList) v;
			}
			else {
			   al = new ArrayList();
			   al.Add(v);
		    }
			al.Add(t);
			_taxes[lowerkey] = al;
	  }  // there is existing data added
	  else {
        _taxes.Add(lowerkey, t);
	  }
   }

   /// <summary>
   /// Removes the first record whose trimmed name matches case-sensitively and whose effective date
   /// is equal. The entry is then reshaped: with no records the key is dropped, one record is
   /// stored bare, and more stay a list. A name differing only in case finds the key but matches
   /// nothing, so the result is false. The zip index and Scheme hash are not changed.
   /// </summary>
   internal bool Remove(string name, DateTime eff) {
          name = name.Trim();
	      string lowerkey = name.ToLower();
          bool removed = false;
	      if (_taxes.ContainsKey(lowerkey)) {
			ArrayList al = null;
			object v = _taxes[lowerkey];
			if (v is ArrayList)  {
				al = (ArrayList) v;
			}
			else {
			   al = new ArrayList();
			   al.Add(v);
		    }
            // we have to iterate as equals does not necessarily work
            for (int i = 0; i < al.Count; i++) {
              Tax t = (Tax) al[i];
              bool sameName = t.Name.Equals(name);
              bool sameDate = t.EffectiveDate.Equals(eff);
              if (sameName && sameDate) {
				  al.Remove(t);
                  if (al.Count == 0) {
				    _taxes.Remove(lowerkey);
                  }
                  else if (al.Count == 1) {
				    _taxes[lowerkey] = al[0];
                  }
                  else {
				    _taxes[lowerkey] = al;
                  }
                  removed = true;
                  break;
              }
			}
	      }  // there is existing data added
		  return removed;
   }

   internal bool Remove(string name, string eff) {
          // The date string goes through string2date, so an unparsable shape becomes
          // DateTime.MinValue.
          return Remove(name, string2date(eff));
   }

   /// <summary>
   /// Same registration as TaxStore.RegisterZip, applied to this instance's dictionaries; after
   /// Read these are the cache's own objects.
   /// </summary>
   internal void RegisterZip(Tax t) {
      ArrayList zips = SplitZipString(t.Zip);
      IEnumerator e = zips.GetEnumerator();
      while (e.MoveNext()) {
        int zip = (int) e.Current;
        if (!_zip2names.ContainsKey(zip)) {
           _zip2names.Add(zip, new HashSet<string>());
        }
        _zip2names[zip].Add(t.Name);
      }

      object obj = SchemeUtils.MakeTaxVector(t);
      string key = t.Name.ToLower();
      // handle name collisions
      if (_taxhash.ContainsKey(key)) {
         if (_taxhash[key] is Pair) {
           _taxhash[key] =
                      SchemeUtils.Cons(obj, _taxhash[key]);
         }
         else {
           _taxhash[key] =
                SchemeUtils.Cons(obj, SchemeUtils.Cons(_taxhash[key], null));
         }
      }
      else {
        _taxhash[key] = obj;
      }
   }

   /// <summary>
   /// Same expansion as TaxStore.SplitZipString, but the ints are boxed in an ArrayList and unboxed
   /// by the cast in RegisterZip.
   /// </summary>
   private ArrayList SplitZipString(string z) {
    string[] parts;
    ArrayList ret = new ArrayList();
    System.Text.RegularExpressions.Regex regex =
         new System.Text.RegularExpressions.Regex(",");
    parts = regex.Split(z);
    if (parts[0].Length > 0) {
       System.Text.RegularExpressions.Regex nextregex =
         new System.Text.RegularExpressions.Regex("-");
       foreach (var v in parts) {
           string[] range = nextregex.Split(v);
           if (range.Length == 1) {
              ret.Add(Int32.Parse(range[0]));
         }
         else {
           int start = Int32.Parse(range[0]);
           int end = Int32.Parse(range[1]);
           for (int i = start; i <= end; i++) {
             ret.Add(i);
           }
         }
       }
    }
    return ret;
  }

   /// <summary>
   /// Makes a child of the interpreter's global environment and binds the zips there. It keeps each
   /// work-zip tax whose work rule returns TRUE and each home-zip tax whose home rule does. Unknown
   /// zips give empty sets, and the result is "" when nothing is accepted.
   /// </summary>
   internal string TaxNamesForZip(int workzip, int homezip, Scheme sc) {
     HashSet<string> work;
     if (!_zip2names.TryGetValue(workzip, out work)) {
       work = new HashSet<string>();
     }
     HashSet<string> home;
     if (!_zip2names.TryGetValue(homezip, out home)) {
       home = new HashSet<string>();
     }

     // put everything in the hash to avoid dups
     Hashtable names = new Hashtable(10);
     CLRScheme.Environment e = new CLRScheme.Environment(null, null, sc.GlobalEnvironment);
     string ret = string.Empty;
     e.Define("*workzip*", SchemeUtils.Num(workzip));
     e.Define("*homezip*", SchemeUtils.Num(homezip));
     // Found searches parent environments, so *companyzip* gets the control's CompanyZip only when
     // the loaded data already defines that name; otherwise it is the work zip.
     if (e.Found("*companyzip*")) {
       e.Define("*companyzip*", SchemeUtils.Num(_taxcontrol.CompanyZip));
     }
     else {
       e.Define("*companyzip*", SchemeUtils.Num(workzip));
     }
     if (work != null) {
       IEnumerator ie = work.GetEnumerator();
       while (ie.MoveNext()) {
         string w = (string) ie.Current;
         // Item resolves the name by PayDate and throws if the name was removed from the table but
         // is still in the zip index.
         Tax t = Item(w);
         object have = t.EvalWorkRule(sc, e);
         try {
           // A reference comparison with SchemeUtils.TRUE: any other returned object leaves the
           // tax out.
           if (have == SchemeUtils.TRUE) {
              // Hashtable.Add throws ArgumentException on a duplicate key; the catch lets a name
              // accepted by both rules appear once.
              names.Add(w, null);
           }
         } catch (System.ArgumentException) {
           // key is already there
         }
       }
     }
     if (home != null) {
       IEnumerator ie = home.GetEnumerator();
       while (ie.MoveNext()) {
         string w = (string) ie.Current;
         Tax t = Item(w);
         object have = t.EvalHomeRule(sc, e);
         try {
           if (have == SchemeUtils.TRUE) {
             names.Add(w, null);
           }
         } catch (System.ArgumentException) {
           // key is already there
         }
       }
     }
     // Names are joined in Hashtable order, which need not match the order they were accepted.
     System.Collections.IEnumerator ee = names.Keys.GetEnumerator();
     if (ee.MoveNext()) {
        ret = (string) ee.Current;
        while (ee.MoveNext()) {
          ret = ret + ","
                 + (string) ee.Current;
        }
      }
     return ret;
  }

   /// <summary>
   /// The zip must be in the index, or the lookup throws KeyNotFoundException. The first name in
   /// set order whose tax has type "S" decides the result; with none it returns 0.
   /// </summary>
   internal int StateFips(int zipcode) {
	  HashSet<string> names = _zip2names[zipcode];
      foreach (var n in names) {
         Tax t = Item(n);
         if (t.TaxType == "S") {
               return FromState(n);
         }
      }
      return 0;
    }

  internal int FromState(string name) {
    // The name's first two characters are the lookup key, matched case-sensitively. A shorter name
    // throws ArgumentOutOfRangeException, and an unmatched pair gives 0.
    string abbr = name.Substring(0,2);
    int num;
    // Filled lazily: abbreviation to index here, then the switch maps the index to the returned
    // number.
    if (_stateIndexes == null) {
      _stateIndexes = new Dictionary<string, int>(51);
      _stateIndexes.Add("AL", 0);
      _stateIndexes.Add("AK", 1);
      _stateIndexes.Add("AZ", 2);
      _stateIndexes.Add("AR", 3);
      _stateIndexes.Add("CA", 4);
      _stateIndexes.Add("CO", 5);
      _stateIndexes.Add("CT", 6);
      _stateIndexes.Add("DE", 7);
      _stateIndexes.Add("DC", 8);
      _stateIndexes.Add("FL", 9);
      _stateIndexes.Add("GA", 10);
      _stateIndexes.Add("HI", 11);
      _stateIndexes.Add("ID", 12);
      _stateIndexes.Add("IL", 13);
      _stateIndexes.Add("IN", 14);
      _stateIndexes.Add("IA", 15);
      _stateIndexes.Add("KS", 16);
      _stateIndexes.Add("KY", 17);
      _stateIndexes.Add("LA", 18);
      _stateIndexes.Add("ME", 19);
      _stateIndexes.Add("MD", 20);
      _stateIndexes.Add("MA", 21);
      _stateIndexes.Add("MI", 22);
      _stateIndexes.Add("MN", 23);
      _stateIndexes.Add("MS", 24);
      _stateIndexes.Add("MO", 25);
      _stateIndexes.Add("MT", 26);
      _stateIndexes.Add("NE", 27);
      _stateIndexes.Add("NV", 28);
      _stateIndexes.Add("NH", 29);
      _stateIndexes.Add("NJ", 30);
      _stateIndexes.Add("NM", 31);
      _stateIndexes.Add("NY", 32);
      _stateIndexes.Add("NC", 33);
      _stateIndexes.Add("ND", 34);
      _stateIndexes.Add("OH", 35);
      _stateIndexes.Add("OK", 36);
      _stateIndexes.Add("OR", 37);
      _stateIndexes.Add("PA", 38);
      _stateIndexes.Add("PR", 39);
      _stateIndexes.Add("RI", 40);
      _stateIndexes.Add("SC", 41);
      _stateIndexes.Add("SD", 42);
      _stateIndexes.Add("TN", 43);
      // TX gets index 51, outside the alphabetical run, and the switch maps 51 to 48.
      _stateIndexes.Add("TX", 51);
      _stateIndexes.Add("UT", 44);
      _stateIndexes.Add("VT", 45);
      _stateIndexes.Add("VA", 46);
      _stateIndexes.Add("WA", 47);
      _stateIndexes.Add("WV", 48);
      _stateIndexes.Add("WI", 49);
      _stateIndexes.Add("WY", 50);
    }
    if (_stateIndexes.TryGetValue(abbr, out num)) {
       // Example: "CA" is index 4 and returns 6; "PR" is index 39 and returns 72.
       switch (num) {
          case 0: return 1;
          case 1: return 2;
          case 2: return 4;
          case 3: return 5;
          case 4: return 6;
          case 5: return 8;
          case 6: return 9;
          case 7: return 10;
          case 8: return 11;
          case 9: return 12;
          case 10: return 13;
          case 11: return 15;
          case 12: return 16;
          case 13: return 17;
          case 14: return 18;
          case 15: return 19;
          case 16: return 20;
          case 17: return 21;
          case 18: return 22;
          case 19: return 23;
          case 20: return 24;
          case 21: return 25;
          case 22: return 26;
          case 23: return 27;
          case 24: return 28;
          case 25: return 29;
          case 26: return 30;
          case 27: return 31;
          case 28: return 32;
          case 29: return 33;
          case 30: return 34;
          case 31: return 35;
          case 32: return 36;
          case 33: return 37;
          case 34: return 38;
          case 35: return 39;
          case 36: return 40;
          case 37: return 41;
          case 38: return 42;
          case 39: return 72;
          case 40: return 44;
          case 41: return 45;
          case 42: return 46;
          case 43: return 47;
          case 44: return 49;
          case 45: return 50;
          case 46: return 51;
          case 47: return 53;
          case 48: return 54;
          case 49: return 55;
          case 50: return 56;
          case 51: return 48;
      }
    }
    return 0;
  }
}
}
