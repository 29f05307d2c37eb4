using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// Base of the business classes: the shared transaction, live block and logon.
	/// </summary>
	public class BLogic
	{
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string ZZLOGON_ID = "";
	}

	public class XEventArgs
	{
		public int Top = 0;
		public VContexts Data = new VContexts();
		public string UDEF_CODE = "";
		public string Events = "";
		public string STATUS_CODE = "";
		public string Sender = "";
	}

	/// <summary>
	/// The next number of ZZHDKEY for the company, class and order type: ODTP_CODE followed by the
	/// number, zero-padded to 12 characters.
	/// </summary>
	public class ZZHDKeyLib : BLogic
	{
		public string COMP_CODE = "";
		public string ODTP_CODE = "";
		public string ODTP_CLASS_CODE = "";
		public string ORD_NO = "";

		public void Process()
		{
			object LAST_NO = Trans.Query("INSERT INTO ZZHDKEY (COMP_CODE, ODTP_CLASS_CODE, ODTP_CODE, LAST_NO) VALUES (@p0, @p1, @p2, 1) ON CONFLICT (COMP_CODE, ODTP_CLASS_CODE, ODTP_CODE) DO UPDATE SET LAST_NO = ZZHDKEY.LAST_NO + 1 RETURNING LAST_NO", COMP_CODE, ODTP_CLASS_CODE, ODTP_CODE)[0][0];
			ORD_NO = ODTP_CODE + LAST_NO.ToString().PadLeft(12 - ODTP_CODE.Length, '0');
		}
	}
}
