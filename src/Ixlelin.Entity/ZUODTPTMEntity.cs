using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Table ZUODTPTM. Order types and the class each belongs to.
	/// </summary>
	public class ZUODTPTMEntity : EntityObject
	{
		private string _ODTP_CODE = "";
		[AttributeMapping(TableName="ZUODTPTM", ColumnName="ODTP_CODE")]
		public string ODTP_CODE
		{
			get{return _ODTP_CODE;}
			set{_ODTP_CODE = value;}
		}
		private string _ODTP_CLASS_CODE = "";
		[AttributeMapping(TableName="ZUODTPTM", ColumnName="ODTP_CLASS_CODE")]
		public string ODTP_CLASS_CODE
		{
			get{return _ODTP_CLASS_CODE;}
			set{_ODTP_CLASS_CODE = value;}
		}
	}
}
