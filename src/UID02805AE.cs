/*
 * Holds one ECNHDTM row for the UID02805A screen, along with request and display state. The
 * properties tagged with AttributeMapping carry the row's columns, and no attribute ties the rest
 * to a column. UID02805AUI passes an instance to the UID02805AM model on each event and copies the
 * returned instance into the view only when the outcome allows it. DATA_STATUS_CODE and Exceptions
 * carry the result: the UI checks for "Verified" after a retrieve and for an empty Exceptions list
 * after the other operations.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using System.Data.Common;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Summary description for UID02805A.
	/// </summary>
	public class UID02805AE:EntityObject
	{
		#region Table Map
		private string _ECN_NO = "";
		[AttributeMapping(TableName="ECNHDTM", ColumnName="ECN_NO")]
		public string ECN_NO
		{
			get{return _ECN_NO;}
			set{_ECN_NO = value;}
		}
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
		/// Has no initializer, so a new entity holds DateTime.MinValue until the model or view sets
		/// it.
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
		#endregion

		#region Other Properties
		/// <summary>
		/// The model fills this public field, and UID02805AUI treats a count of zero as success.
		/// The list is handed to the view either way.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		private string _DATA_ATVT_CODE = "";
		/// <summary>
		/// Starts as "Unproven". UID02805AUI installs a retrieved entity only when the model has
		/// set this to "Verified".
		/// </summary>
		private string _DATA_STATUS_CODE = "Unproven";
		private string _ATVT_CODE = "";
		private string _P_DATA = "";
		private Wxf _Wxf = new Wxf();
		public string DATA_STATUS_CODE
		{
			get{return _DATA_STATUS_CODE;}
			set{_DATA_STATUS_CODE = value;}
		}
		public string DATA_ATVT_CODE
		{
			get{return _DATA_ATVT_CODE;}
			set{_DATA_ATVT_CODE = value;}
		}
		public string ATVT_CODE
		{
			get{return _ATVT_CODE;}
			set{_ATVT_CODE = value;}
		}
		public string P_DATA
		{
			get{return _P_DATA;}
			set{_P_DATA = value;}
		}
		public Wxf Wxf
		{
			get{return _Wxf;}
			set{_Wxf = value;}
		}
		public string PK_DATA
		{
			// Computed on each read from ECN_NO, so it always follows the current key; for ECN_NO
			// "A1" the encoder receives "ECN_NO=A1". This name=value form matches what the PICKUP
			// branch of UID02805AUI.OnRetrieve parses after splitting on '=' with Base64 decoding.
			get{return ZZGeneral.Base64Encoder("ECN_NO=" + this.ECN_NO);}
		}
		#endregion
		
		private string _USECURITY_CODE1 = "";
		public string USECURITY_CODE1
		{
			get{return _USECURITY_CODE1;}
			set{_USECURITY_CODE1 = value;}
		}
		private string _USECURITY_CODE2 = "";
		public string USECURITY_CODE2
		{
			get{return _USECURITY_CODE2;}
			set{_USECURITY_CODE2 = value;}
		}
		private string _USECURITY_CODE3 = "";
		public string USECURITY_CODE3
		{
			get{return _USECURITY_CODE3;}
			set{_USECURITY_CODE3 = value;}
		}
		private string _USECURITY_CODE4 = "";
		public string USECURITY_CODE4
		{
			get{return _USECURITY_CODE4;}
			set{_USECURITY_CODE4 = value;}
		}
		private string _USECURITY_CODE5 = "";
		public string USECURITY_CODE5
		{
			get{return _USECURITY_CODE5;}
			set{_USECURITY_CODE5 = value;}
		}
		private string _USECURITY_CODE6 = "";
		public string USECURITY_CODE6
		{
			get{return _USECURITY_CODE6;}
			set{_USECURITY_CODE6 = value;}
		}
		private int _USECURITY_RIGHT = 50;
		public int USECURITY_RIGHT
		{
			get{return _USECURITY_RIGHT;}
			set{_USECURITY_RIGHT = value;}
		}
		/// <summary>
		/// The add and change stamps are plain strings, unlike the DateTime ECN_DATE, and no
		/// AttributeMapping ties them to a column.
		/// </summary>
		private string _UZADD_DATE = "";
		public string UZADD_DATE
		{
			get{return _UZADD_DATE;}
			set{_UZADD_DATE = value;}
		}
		private string _UZADD_USER = "";
		public string UZADD_USER
		{
			get{return _UZADD_USER;}
			set{_UZADD_USER = value;}
		}
		private string _UZCHG_DATE = "";
		public string UZCHG_DATE
		{
			get{return _UZCHG_DATE;}
			set{_UZCHG_DATE = value;}
		}
		private string _UZCHG_USER = "";
		public string UZCHG_USER
		{
			get{return _UZCHG_USER;}
			set{_UZCHG_USER = value;}
		}
	}
}
