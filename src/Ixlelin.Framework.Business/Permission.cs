using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// A right is held when ZZDOCSRIGHT has the (UID_CODE, LOGON_ID, RIGHT_CODE) row.
	/// </summary>
	public class ZZDocsPermission : BLogic
	{
		public bool AccessRight(string uid, string logon, string right)
		{
			return Trans.Query("SELECT 1 FROM ZZDOCSRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", uid, logon, right).Count > 0;
		}
	}

	/// <summary>
	/// The logon's ZZDATAAUTH row for TABLE_NAME limits the rows it may see, change and delete;
	/// no row means no limit.
	/// </summary>
	public class ZZDataPermission : BLogic
	{
		public string TABLE_NAME = "";
		public VContexts ACCESS_AUTH = new VContexts();

		public void DataAccessRight()
		{
			ACCESS_AUTH = Auth();
		}

		public void AccessCondition(Condition condition)
		{
			Restrict(condition, false);
		}

		public void UpdateCondition(Condition condition)
		{
			Restrict(condition, true);
		}

		public void DeleteCondition(Condition condition)
		{
			Restrict(condition, true);
		}

		private VContexts Auth()
		{
			List<VContexts> rows = VContexts.Select(Trans, "SECURITY_CODE1,SECURITY_CODE2,SECURITY_CODE3,SECURITY_CODE4,SECURITY_CODE5,SECURITY_CODE6,SECURITY_RIGHT", "FROM ZZDATAAUTH WHERE TABLE_NAME = @p0 AND LOGON_ID = @p1", TABLE_NAME, ZZLOGON_ID);
			return rows.Count == 0 ? new VContexts() : rows[0];
		}

		private void Restrict(Condition condition, bool right)
		{
			VContexts auth = Auth();
			for (int i = 1; i <= 6; i++)
			{
				if (auth["SECURITY_CODE" + i] != "")
				{
					condition.Equals("ZSECURITY_CODE" + i, auth["SECURITY_CODE" + i]);
				}
			}
			if (right && auth.Count > 0)
			{
				condition.LessThan("ZSECURITY_RIGHT", auth.getInteger("SECURITY_RIGHT") + 1);
			}
		}
	}

	/// <summary>
	/// A ZZSETTING value for the logon, else the global one (LOGON_ID ''), else the default;
	/// "YES" is true.
	/// </summary>
	public class ZZSetting : BLogic
	{
		public bool getBoolean(string code, string value)
		{
			foreach (object[] row in Trans.Query("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0 AND LOGON_ID IN (@p1, '') ORDER BY LOGON_ID DESC LIMIT 1", code, ZZLOGON_ID))
			{
				value = row[0].ToString();
			}
			return value == "YES";
		}
	}

	/// <summary>
	/// The ZZDEFAULT value of a column of UID_CODE, else the current value.
	/// </summary>
	public class ZZDefault : BLogic
	{
		public string UID_CODE = "";
		private XConvert _Convert = new XConvert();

		public string getDefault(string column, string current)
		{
			string value = Value(column);
			return value == null ? current : value;
		}

		public int getDefault(string column, int current)
		{
			string value = Value(column);
			return value == null ? current : _Convert.ToInt(value);
		}

		public DateTime getDefault(string column, DateTime current)
		{
			string value = Value(column);
			return value == null ? current : _Convert.ToDateTime(value);
		}

		private string Value(string column)
		{
			List<object[]> rows = Trans.Query("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, column);
			return rows.Count == 0 ? null : _Convert.ToString(rows[0][0]);
		}
	}
}
