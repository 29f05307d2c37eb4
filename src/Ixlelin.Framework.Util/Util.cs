using System;
using System.Configuration;
using System.Text;
using System.Web;

namespace Ixlelin.Framework.Util
{
	public class Util
	{
		public static bool IsNullOrEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}

		/// <summary>
		/// DateTime.MinValue is an empty date.
		/// </summary>
		public static bool IsNullOrEmpty(DateTime value)
		{
			return value == DateTime.MinValue;
		}
	}

	public class ZZGeneral
	{
		public static string Base64Encoder(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		/// <summary>
		/// The current request's value of name; "" when there is none or no request.
		/// </summary>
		public static string XRequest(string name)
		{
			HttpContext context = HttpContext.Current;
			return context == null ? "" : context.Request[name] ?? "";
		}

		/// <summary>
		/// The connectionStrings entry named by appSettings DbName.
		/// </summary>
		public static string DbName()
		{
			return ConfigurationManager.AppSettings["DbName"];
		}
	}

	/// <summary>
	/// Trace lines to standard error; Debug only while IXLELIN_DEBUG_LOG is true.
	/// </summary>
	public class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG = false;

		public static void Debug(string file, string message)
		{
			if (IXLELIN_DEBUG_LOG)
			{
				Console.Error.WriteLine(file + ": " + message);
			}
		}

		public static void Error(string file, object error)
		{
			Console.Error.WriteLine(file + ": " + error);
		}
	}

	/// <summary>
	/// A business rule that failed: Name is the field, Logistic the message code, Refx the value.
	/// </summary>
	public class LogisticException : Exception
	{
		public string Name;
		public string Logistic;
		public string Refx;

		public LogisticException(string Name, string Logistic, string Refx) : base(Logistic)
		{
			this.Name = Name;
			this.Logistic = Logistic;
			this.Refx = Refx;
		}
	}
}
