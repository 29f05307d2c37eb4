/*
 * Maps one ECNHDTM row onto properties: each property with an AttributeMapping is a column, and
 * StreamContext reaches them by reflection. The same mapping list builds the SELECT list and feeds
 * Fill, so values land by position. Fill turns NULL into "", 0 or DateTime.MinValue. SaveChanges
 * writes every column back, inserting when Verified is false and otherwise updating by the primary
 * key the catalog reports. The ZSECURITY columns are what ZZDataPermission filters on.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Table ECNHDTM. ECN header: one engineering change notice.
	/// </summary>
	public class ECNHDTMEntity : EntityObject
	{
		/// <summary>
		/// Strings start as "", so an unset one is saved as an empty string, not NULL.
		/// </summary>
		private string _ECN_NO = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ECN_NO")]
		public string ECN_NO
		{
			get{return _ECN_NO;}
			set{_ECN_NO = value;}
		}
		/// <summary>
		/// A NULL ODTP_XREV reads back as 0, so after Fill a 0 and a NULL look the same.
		/// </summary>
		private int _ODTP_XREV = 0;
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ODTP_XREV")]
		public int ODTP_XREV
		{
			get{return _ODTP_XREV;}
			set{_ODTP_XREV = value;}
		}
		private string _ODTP_STATUS = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ODTP_STATUS")]
		public string ODTP_STATUS
		{
			get{return _ODTP_STATUS;}
			set{_ODTP_STATUS = value;}
		}
		private string _ODTP_CODE = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ODTP_CODE")]
		public string ODTP_CODE
		{
			get{return _ODTP_CODE;}
			set{_ODTP_CODE = value;}
		}
		private string _COMP_CODE = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="COMP_CODE")]
		public string COMP_CODE
		{
			get{return _COMP_CODE;}
			set{_COMP_CODE = value;}
		}
		/// <summary>
		/// ECN_DATE starts as DateTime.MinValue. SaveChanges sends MinValue as NULL, and Fill reads
		/// NULL back as MinValue, so an unset date round-trips as NULL.
		/// </summary>
		private DateTime _ECN_DATE;
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ECN_DATE")]
		public DateTime ECN_DATE
		{
			get{return _ECN_DATE;}
			set{_ECN_DATE = value;}
		}
		private string _ECN_ODTP_RMKS = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ECN_ODTP_RMKS")]
		public string ECN_ODTP_RMKS
		{
			get{return _ECN_ODTP_RMKS;}
			set{_ECN_ODTP_RMKS = value;}
		}
		private DateTime _ZADD_DATE;
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZADD_DATE")]
		public DateTime ZADD_DATE
		{
			get{return _ZADD_DATE;}
			set{_ZADD_DATE = value;}
		}
		private DateTime _ZCHG_DATE;
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZCHG_DATE")]
		public DateTime ZCHG_DATE
		{
			get{return _ZCHG_DATE;}
			set{_ZCHG_DATE = value;}
		}
		private string _ZADD_USER = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZADD_USER")]
		public string ZADD_USER
		{
			get{return _ZADD_USER;}
			set{_ZADD_USER = value;}
		}
		private string _ZCHG_USER = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZCHG_USER")]
		public string ZCHG_USER
		{
			get{return _ZCHG_USER;}
			set{_ZCHG_USER = value;}
		}
		/// <summary>
		/// Each non-empty SECURITY_CODEn in the logon's ZZDATAAUTH row adds ZSECURITY_CODEn = that
		/// code, so a row must match every code that is set.
		/// </summary>
		private string _ZSECURITY_CODE1 = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZSECURITY_CODE1")]
		public string ZSECURITY_CODE1
		{
			get{return _ZSECURITY_CODE1;}
			set{_ZSECURITY_CODE1 = value;}
		}
		private string _ZSECURITY_CODE2 = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZSECURITY_CODE2")]
		public string ZSECURITY_CODE2
		{
			get{return _ZSECURITY_CODE2;}
			set{_ZSECURITY_CODE2 = value;}
		}
		private string _ZSECURITY_CODE3 = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZSECURITY_CODE3")]
		public string ZSECURITY_CODE3
		{
			get{return _ZSECURITY_CODE3;}
			set{_ZSECURITY_CODE3 = value;}
		}
		private string _ZSECURITY_CODE4 = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZSECURITY_CODE4")]
		public string ZSECURITY_CODE4
		{
			get{return _ZSECURITY_CODE4;}
			set{_ZSECURITY_CODE4 = value;}
		}
		private string _ZSECURITY_CODE5 = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZSECURITY_CODE5")]
		public string ZSECURITY_CODE5
		{
			get{return _ZSECURITY_CODE5;}
			set{_ZSECURITY_CODE5 = value;}
		}
		private string _ZSECURITY_CODE6 = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZSECURITY_CODE6")]
		public string ZSECURITY_CODE6
		{
			get{return _ZSECURITY_CODE6;}
			set{_ZSECURITY_CODE6 = value;}
		}
		/// <summary>
		/// Update and delete conditions add ZSECURITY_RIGHT &lt; the auth SECURITY_RIGHT + 1. With
		/// a right of 3, only rows of 3 or less qualify. Access conditions skip this test.
		/// </summary>
		private int _ZSECURITY_RIGHT = 0;
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ZSECURITY_RIGHT")]
		public int ZSECURITY_RIGHT
		{
			get{return _ZSECURITY_RIGHT;}
			set{_ZSECURITY_RIGHT = value;}
		}
	}
}
