using System;
using System.Globalization;
using System.Text;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
	/// <summary>
	/// Converts between values and the texts the screen shows; dates are "yyyy/MM/dd", and blank
	/// or malformed text reads as 0 or DateTime.MinValue.
	/// </summary>
	public class XConvert
	{
		public string ZZLiveBlock = "";
		public StreamContext Trans;

		public string ToString(object value)
		{
			if (value is DateTime)
			{
				return (DateTime)value == DateTime.MinValue ? "" : ((DateTime)value).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public int ToInt(string value)
		{
			int number;
			return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : 0;
		}

		public DateTime ToDateTime(string value)
		{
			DateTime date;
			return DateTime.TryParseExact(value, "yyyy/M/d", CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date) ? date : DateTime.MinValue;
		}

		public string ToDateTimeString(DateTime value)
		{
			return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Splits "name=value" pairs joined by Separator, each pair Base64 when DecodeBase64, as
	/// PK_DATA writes them.
	/// </summary>
	public class Spliter
	{
		private string _Text;
		internal VContexts Values = new VContexts();
		public char Separator = '|';
		public char Separatorb = '=';
		public bool DecodeBase64 = false;

		public Spliter(string text)
		{
			_Text = text;
		}

		public void Split()
		{
			foreach (string part in _Text.Split(Separator))
			{
				string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
				int at = pair.IndexOf(Separatorb);
				if (at > 0)
				{
					Values[pair.Substring(0, at)] = pair.Substring(at + 1);
				}
			}
		}

		public string this[string name]
		{
			get{return Values[name];}
		}
	}
}
