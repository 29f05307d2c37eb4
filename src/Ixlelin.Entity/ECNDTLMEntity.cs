using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// Table ECNDTLM. ECN detail: the lines of a notice, keyed by ECN_NO and LINE_NO.
	/// </summary>
	public class ECNDTLMEntity : EntityObject
	{
		private string _ECN_NO = "";
		[AttributeMapping(TableName="ECNDTLM", ColumnName="ECN_NO")]
		public string ECN_NO
		{
			get{return _ECN_NO;}
			set{_ECN_NO = value;}
		}
		private int _LINE_NO = 0;
		[AttributeMapping(TableName="ECNDTLM", ColumnName="LINE_NO")]
		public int LINE_NO
		{
			get{return _LINE_NO;}
			set{_LINE_NO = value;}
		}
	}
}
