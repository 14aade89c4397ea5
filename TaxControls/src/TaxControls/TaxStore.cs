/*
 * Caches parsed tax data files for the whole process, keeping one TaxFile per path. Each path is
 * normalized to its lowercase, trimmed full name. Read parses a binary file into tax records, a
 * serial string and an optional trailing byte block. It then merges any sibling .scm file,
 * evaluated by the file's own Scheme interpreter, and defines *zips* and *taxes* there. GetTable
 * and GetScheme fill the cache. GetTaxHash and GetZip2Names throw for a path that is not cached,
 * while GetSerial and GetBytes return an empty string or null. AddTax and RegisterZip keep each
 * file's name index, zip index and Scheme tax hash in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TaxControls
{
internal static class TaxStore
{
   /// <summary>
   /// Keyed by normalized path, so one file named with different casing or a relative form shares
   /// one entry.
   /// </summary>
   private static Dictionary<string, TaxFile> _store;

   static TaxStore() {
      _store = new Dictionary<string, TaxFile>();
   }

   /// <summary>
   /// Returns the cached name table unless force is set. A miss, or force, re-reads the file and
   /// replaces the entry; Taxes objects that already hold the old table keep it. Read also stores
   /// the new table into taxes._taxes as a side effect.
   /// </summary>
   internal static Hashtable GetTable(string path, Taxes taxes, bool force=false) {
     string key = new System.IO.FileInfo(path).FullName.ToLower().Trim();
     if (_store.ContainsKey(key) && !force) {
        return _store[key]._taxes;
     }

      // Checked only on a cache miss, so a path that is already cached keeps working after its
      // file is gone.
      if (!System.IO.File.Exists(path)) {
            throw new TaxControlException("File specified in 'DataFilename' not found.");
	  }

	  // Not disposed here: Read closes it through its BinaryReader.
	  System.IO.Stream stream =
             new System.IO.FileStream(path,
                               System.IO.FileMode.Open,
	                           System.IO.FileAccess.Read,
                               System.IO.FileShare.Read);
      TaxFile tf = Read(path, stream, taxes);
      _store[key] = tf;
      return tf._taxes;
   }

   /// <summary>
   /// The name only forms the cache key and locates a sibling .scm file. On a miss, Read consumes
   /// and closes the caller's stream; on a hit the stream is left untouched.
   /// </summary>
   internal static Hashtable GetTable(string name, System.IO.Stream stream, Taxes taxes, bool force=false) {
     string key = new System.IO.FileInfo(name).FullName.ToLower().Trim();
     if (_store.ContainsKey(key) && !force) {
        return _store[key]._taxes;
     }

      TaxFile tf = Read(name, stream, taxes);
      _store[key] = tf;
      return tf._taxes;
    }

   /// <summary>
   /// Takes no force flag. In both branches it only sets the child interpreter's global environment
   /// parent to the file's, so names the child lacks resolve in the file's environment. These
   /// include *zips*, *taxes* and .scm definitions. The same child object is returned.
   /// </summary>
   internal static CLRScheme.Scheme GetScheme(string path,
                                        CLRScheme.Scheme child,
                                        Taxes taxes) {
     string key = new System.IO.FileInfo(path).FullName.ToLower().Trim();
     if (_store.ContainsKey(key)) {
        child.GlobalEnvironment.Parent = _store[key]._sc.GlobalEnvironment;
        return child;
     }
     if (!System.IO.File.Exists(path)) {
        throw new TaxControlException("File specified in 'DataFilename' not found.");
	 }
	 System.IO.Stream stream =
             new System.IO.FileStream(path,
                               System.IO.FileMode.Open,
	                           System.IO.FileAccess.Read,
                               System.IO.FileShare.Read);
      TaxFile tf = Read(path, stream, taxes);
      _store[key] = tf;
      child.GlobalEnvironment.Parent = tf._sc.GlobalEnvironment;
      return child;
   }

   /// <summary>
   /// Valid only after GetTable or GetScheme has loaded the path; otherwise it throws the same
   /// error as a missing file.
   /// </summary>
   internal static Hashtable GetTaxHash(string path) {
     string key = new System.IO.FileInfo(path).FullName.ToLower().Trim();
     if (_store.ContainsKey(key)) {
        return _store[key]._taxhash;
     }
     throw new TaxControlException("File specified in 'DataFilename' not found.");
  }

   internal static Dictionary<int,HashSet<string>> GetZip2Names(string path) {
     string key = new System.IO.FileInfo(path).FullName.ToLower().Trim();
     if (_store.ContainsKey(key)) {
        return _store[key]._zip2names;
     }
     throw new TaxControlException("File specified in 'DataFilename' not found.");
   }

   /// <summary>
   /// Unlike GetTaxHash, an unloaded path gives an empty string rather than an exception.
   /// </summary>
   internal static string GetSerial(string path) {
     string key = new System.IO.FileInfo(path).FullName.ToLower().Trim();
     if (_store.ContainsKey(key)) {
        return _store[key]._serial;
     }
     return string.Empty;
   }

   /// <summary>
   /// Null means the path is not loaded. A loaded file without an extracted block gives the empty
   /// array that TaxFile starts with.
   /// </summary>
   internal static byte[] GetBytes(string path) {
     string key = new System.IO.FileInfo(path).FullName.ToLower().Trim();
     if (_store.ContainsKey(key)) {
        return _store[key]._bytes;
     }
     return null;
   }

   /// <summary>
   /// Binary layout, in order: a uint16 header length and that many header bytes, then a uint16
   /// record count and the Tax records. When the header flags it, a uint32 byte count and that many
   /// raw bytes follow. A null stream is replaced by a file opened from path.
   /// </summary>
   internal static TaxFile Read(string path,
                                System.IO.Stream stream,
                                Taxes taxes) {

      TaxFile tf = new TaxFile();

      if (stream == null) {
        if (!System.IO.File.Exists(path)) {
            throw new TaxControlException("File specified in 'DataFilename' not found.");
		}
		stream =
          new System.IO.FileStream(path,
                               System.IO.FileMode.Open,
	                           System.IO.FileAccess.Read,
                               System.IO.FileShare.Read);
      }

	  // Read first 2 byte count, followed by string
      System.IO.BinaryReader bin = new System.IO.BinaryReader(stream);
      try {
        string version = string.Empty;
        ushort slen = bin.ReadUInt16();
        bool extracted = false;
        bool termed = false;
        // Header bytes before the first zero form the serial; bytes after it are scanned only for
        // the value 31. Example: length 4 with bytes 'A','B',0,31 gives serial "AB" and sets
        // extracted.
        for ( ushort i = 0; i < slen; i++ ) {

          byte b = bin.ReadByte();
          if (termed) {
            // get uncompressed bytes
            if (b == 31) {     // unit separator
              extracted = true;
            }
            continue;
          }
            if (b != 0) {
                 version+=Convert.ToChar(b);
            } else if (b == 0) {
              termed = true;
            }
        }
        // in case more than one version, get first one
        int pos = version.IndexOf('\0');
        if (pos < 0) {
          tf._serial = version;
        }
        else {
          tf._serial = version.Substring(0,pos);
        }

        // The count is 16-bit, so a file holds at most 65535 records; each Tax reads its own
        // fields from the same reader.
        uint n = bin.ReadUInt16();
        for (ushort i = 0; i < n; i++) {
          Tax t = new Tax();
          t.Read(bin);
          AddTax(t, tf);
        }

        // check for extracted bytes
        if (extracted) {
          // Present only when byte 31 followed the header's zero byte; exactly this many bytes are
          // read.
          n = bin.ReadUInt32();
          List<byte> lb = new List<byte>();
          for ( int i = 0; i < n; i++ ) {
            lb.Add(bin.ReadByte());
          }
          tf._bytes = lb.ToArray();
        }
      }
      finally {
        // Closing the BinaryReader also closes the underlying stream, including one passed in by
        // the caller, even when parsing throws.
        bin.Close();
      }
      // The Taxes object receives this same Hashtable instance, so taxes added by LoadCustomTable
      // below also appear in it.
      taxes._taxes = tf._taxes;
      // custom tables
      LoadCustomTable(path, tf);
      // Built after the custom table, so it includes those taxes. It is a fresh snapshot: later
      // RegisterZip calls do not change it.
      tf._sc.Define("*zips*", Zips2Lists(tf._zip2names));
      // Unlike *zips*, this binds the live Hashtable, so later RegisterZip additions are visible
      // to Scheme code.
      tf._sc.Define("*taxes*", tf._taxhash);
      return tf;
   }

   /// <summary>
   /// Adds the tax's name, case kept, to the set of every zip it covers, then files the tax's
   /// Scheme form under its lowercase name. Repeated keys build a Scheme list, newest first: adding
   /// A, B, C gives A, then (B A), then (C B A).
   /// </summary>
   internal static void RegisterZip(Tax t, TaxFile tf) {
      List<int> zips = SplitZipString(t.Zip);
      IEnumerator e = zips.GetEnumerator();
      while (e.MoveNext()) {
        int zip = (int) e.Current;
        if (!tf._zip2names.ContainsKey(zip)) {
           tf._zip2names[zip] = new HashSet<string>();
        }
        tf._zip2names[zip].Add(t.Name);
      }

      object obj = CLRScheme.SchemeUtils.MakeTaxVector(t);
      string key = t.Name.ToLower();
      // handle name collisions
      if (tf._taxhash.ContainsKey(key)) {
         if (tf._taxhash[key] is CLRScheme.Pair) {
           tf._taxhash[key] =
                      CLRScheme.SchemeUtils.Cons(obj, tf._taxhash[key]);
         }
         else {
           tf._taxhash[key] =
                CLRScheme.SchemeUtils.Cons(obj,
                     CLRScheme.SchemeUtils.Cons(tf._taxhash[key], null));
         }
      }
      else {
        tf._taxhash[key] = obj;
      }
   }

   /// <summary>
   /// Expands a comma list of zips and dash ranges: "12345,20000-20002" gives 12345, 20000, 20001,
   /// 20002. An empty string gives an empty list. A non-numeric piece makes Int32.Parse throw
   /// FormatException, and a range whose start exceeds its end adds nothing.
   /// </summary>
   private static List<int> SplitZipString(string z) {
    string[] parts;
    List<int> ret = new List<int>();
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
   /// Maps each zip to a Scheme list of Scheme strings. Consing reverses the set's enumeration
   /// order, and a zip whose set is null gets no entry.
   /// </summary>
   internal static Hashtable Zips2Lists(Dictionary<int,HashSet<string>> zips) {
     Hashtable ht = new Hashtable();
     foreach (var z in zips.Keys) {
       HashSet<string> nl = zips[z];
       object lst = null;
       if (nl != null) {
         System.Collections.IEnumerator ee = nl.GetEnumerator();
         while (ee.MoveNext()) {
            char[] cs = ((string) ee.Current).ToCharArray();
            lst = new CLRScheme.Pair(
                     CLRScheme.SchemeUtils.Str(cs), lst);
         }
         ht[z] = lst;
      }
     }
     return ht;
  }

   /// <summary>
   /// Replaces everything after the last dot with "scm": "rates.dat" becomes "rates.scm". With no
   /// dot, pos is -1 and the path becomes just "scm". If the file does not exist, nothing happens.
   /// </summary>
   private static void LoadCustomTable(string path, TaxFile tf) {
     if (!String.IsNullOrEmpty(path)) {
       int pos = path.LastIndexOf(".");
       path = path.Substring(0, pos+1) + "scm";
       System.IO.FileInfo fi = new System.IO.FileInfo(path);
       if (fi.Exists) {
         // add the data
         System.IO.StreamReader reader =
             new System.IO.StreamReader(path);
         string data = reader.ReadToEnd();
         reader.Close();
         // The file text is wrapped as (taxes ...) and evaluated. The result must be a Scheme list
         // whose elements are Tax objects, or the casts throw InvalidCastException; the loop ends
         // at a null rest.
         CLRScheme.Pair p = (CLRScheme.Pair) tf._sc.EvalString("(taxes " + data + ")");
         while (p != null) {
           Tax t = (Tax) CLRScheme.SchemeUtils.First(p);
           p =(CLRScheme.Pair) CLRScheme.SchemeUtils.Rest(p);
           AddTax(t, tf);
         }
       }
     }
  }

/// <summary>
/// Trims the name in place and keys by its lowercase form. The first tax for a key is stored alone;
/// a second turns the entry into an ArrayList holding both in arrival order. Every tax is then
/// registered in the zip index and Scheme hash.
/// </summary>
private static void AddTax(Tax t, TaxFile tf) {
	  t.Name = t.Name.Trim();
	  string lowerkey = t.Name.ToLower();
	  if (tf._taxes.ContainsKey(lowerkey)) {
			ArrayList al = null;
			object v = tf._taxes[lowerkey];
			if (v is ArrayList)  {
				al = (ArrayList) v;
			}
			else {
			   al = new ArrayList();
			   al.Add(v);
		    }
			al.Add(t);
			tf._taxes[lowerkey] = al;
	  }  // there is existing data added
	  else {
        tf._taxes.Add(lowerkey, t);
	  }
      RegisterZip(t, tf);
  }
}

/// <summary>
/// One parsed file: name table, Scheme tax hash, zip index, the interpreter that Taxes objects
/// chain to, the serial, and the extracted bytes.
/// </summary>
internal class TaxFile
{
      public Hashtable _taxes;
      public Hashtable _taxhash;
      public Dictionary<int,HashSet<string>> _zip2names;
      public CLRScheme.Scheme _sc;
      public string _serial;
      public byte[] _bytes;

      public TaxFile() {
          _taxes = new Hashtable();
          _taxhash = new Hashtable();
          _zip2names = new Dictionary<int,HashSet<string>>();
          _sc = new CLRScheme.Scheme();
          _bytes = new byte[0];
      }
}
}
