using System.Collections.Generic;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
	/// <summary>
	/// A name/value row; a missing name reads as "".
	/// </summary>
	public class VContexts
	{
		internal Dictionary<string, string> Items = new Dictionary<string, string>();

		public string this[string name]
		{
			get{return getValue(name);}
			set{Items[name] = value;}
		}

		public int Count
		{
			get{return Items.Count;}
		}

		public string getValue(string name)
		{
			string value;
			return Items.TryGetValue(name, out value) ? value : "";
		}

		public int getInteger(string name)
		{
			return new XConvert().ToInt(getValue(name));
		}

		public bool getBoolean(string name)
		{
			return getValue(name) == "YES";
		}

		/// <summary>
		/// The row as Base64 "name=value" pairs joined by '|', the form Spliter reads.
		/// </summary>
		internal string Pack()
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> item in Items)
			{
				pairs.Add(ZZGeneral.Base64Encoder(item.Key + "=" + item.Value));
			}
			return string.Join("|", pairs);
		}

		internal static VContexts Unpack(string text)
		{
			Spliter spliter = new Spliter(text);
			spliter.DecodeBase64 = true;
			spliter.Split();
			return spliter.Values;
		}

		/// <summary>
		/// The rows of "SELECT columns from", each named by the comma-separated columns.
		/// </summary>
		internal static List<VContexts> Select(StreamContext Trans, string columns, string from, params object[] values)
		{
			string[] names = columns.Split(',');
			XConvert convert = new XConvert();
			List<VContexts> rows = new List<VContexts>();
			foreach (object[] row in Trans.Query("SELECT " + columns + " " + from, values))
			{
				VContexts context = new VContexts();
				for (int i = 0; i < names.Length; i++)
				{
					context[names[i]] = convert.ToString(row[i]);
				}
				rows.Add(context);
			}
			return rows;
		}
	}

	/// <summary>
	/// A result list: the declared column names, then rows of their values and PK_DATA.
	/// </summary>
	public class Wxf
	{
		public List<string> Columns = new List<string>();
		public List<VContexts> Rows = new List<VContexts>();
		private VContexts _Row = new VContexts();
		private XConvert _Convert = new XConvert();

		public void XDeclareStart()
		{
			Columns = new List<string>();
		}

		public void XDeclare(AttributeMapping mapping)
		{
			Columns.Add(mapping.Name);
		}

		public void XDeclareFinal()
		{
			Rows = new List<VContexts>();
		}

		public void AddNew()
		{
			_Row = new VContexts();
		}

		public object this[string name]
		{
			set{_Row[name] = _Convert.ToString(value);}
		}

		public string PK_DATA
		{
			get{return _Row["PK_DATA"];}
			set{_Row["PK_DATA"] = value;}
		}

		public void Update()
		{
			Rows.Add(_Row);
		}
	}
}
