/*
 * Collects log text in one static sink picked by _out: nothing is kept, lines go to the console
 * with a "Log: " prefix, or they are buffered in memory until toFile writes them out.
 */
using System;
using System.Collections;

internal class Log
{
	private static ArrayList _list = new ArrayList();

	public static Output _out = Output.none;

	public Log()
	{

	}
	
	public static void Write(string s)
	{
		switch(_out)
		{
			case Output.none:
				break;
			case Output.console:
				Console.WriteLine("Log: "+s);
				break;
			case Output.file:
				_list.Add(s);
				break;
			default:
				throw new Exception("Output undefined");
		}
	}

	public static void Write(float f)
	{
	   Write(f.ToString());
	} 

	public static void toFile(String path)
	{
		if(_out == Output.file)
		{
			System.IO.FileInfo f  = new System.IO.FileInfo(path);
			f.Delete();
			using (System.IO.StreamWriter w = new System.IO.StreamWriter(path))
			{
				// The buffer is not cleared afterwards, so each later call writes all earlier
				// entries again.
				IEnumerator entries = _list.GetEnumerator();
				while(entries.MoveNext())
				{
					w.Write("Log: {0}\r\n",entries.Current);
				}
				w.Write("Log end\r\n");
				w.Close();
			}
		}
	}


}
