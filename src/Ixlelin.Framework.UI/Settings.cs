using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// Captions of ZZCAPTION; UID_CODE '' holds the shared ones, and an unknown label shows as
	/// itself.
	/// </summary>
	public class ZZCaptions
	{
		public string DbName = "";
		private VContexts _Captions = new VContexts();

		public void LoadCaption()
		{
			foreach (VContexts row in VContexts.Select(new StreamContext(DbName), "UID_CODE,LABEL_ID,CAPTION", "FROM ZZCAPTION"))
			{
				_Captions[row["UID_CODE"] + "." + row["LABEL_ID"]] = row["CAPTION"];
			}
		}

		public string Caption(string uid, string label)
		{
			string caption = _Captions[uid + "." + label];
			if (caption == "")
			{
				caption = _Captions["." + label];
			}
			return caption == "" ? label : caption;
		}

		public string Caption(string label)
		{
			return Caption("", label);
		}
	}

	/// <summary>
	/// The custom fields of ZZCDF for UID_CODE, in ORDINAL order.
	/// </summary>
	public class ZZCDF
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<VContexts> ZZCDFS = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = VContexts.Select(Trans, "CDF_CODE,CDF_TP_CODE,CDF_NAME01,LABEL_ID,CDF_LENGTH,DECIMAL_POINT,STATUS_CODE,COLUMN_NULLABLE,ORDINAL", "FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	/// <summary>
	/// The field dependencies of ZZDEPEND for UID_CODE: FIELD_NAME is cleared when DEPEND_FIELD
	/// changes.
	/// </summary>
	public class XDepend
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public List<VContexts> Depends = new List<VContexts>();

		public void Process()
		{
			Depends = VContexts.Select(Trans, "FIELD_NAME,DEPEND_FIELD", "FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE);
		}
	}

	public class XOption
	{
		public string UID_CODE = "";
		public StreamContext Trans;
	}

	/// <summary>
	/// The buttons of ZZBTNS in the ';'-listed sets, of BTN_CLASS_CODE when one is given, whose
	/// DATA_STATUS_CODE and VIEW_STAGEU_CODE filters ('' = any) fit.
	/// </summary>
	public class ZZBTNS
	{
		public string BTNS_CODE = "";
		public string UID_CODE = "";
		public string BTN_CLASS_CODE = "";
		public string DATA_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public StreamContext Trans;
		public List<VContexts> BTNS;

		public void Process()
		{
			BTNS = VContexts.Select(Trans, "CAPTION,EVENT_ARGS,EVENT_STATUS,EVENT_STAGE", "FROM ZZBTNS WHERE BTNS_CODE = ANY(@p0) AND @p1 IN ('', BTN_CLASS_CODE) AND DATA_STATUS_CODE IN ('', @p2) AND VIEW_STAGEU_CODE IN ('', @p3) ORDER BY array_position(@p0, BTNS_CODE::TEXT), ORDINAL", BTNS_CODE.Split(';'), BTN_CLASS_CODE, DATA_STATUS_CODE, VIEW_STAGEU_CODE);
		}
	}

	/// <summary>
	/// The toolbar: the buttons of the BTNS_CODE sets for the record's DATA_STATUS_CODE.
	/// </summary>
	public class dbToolbar
	{
		public string BTNS_CODE = "";
		public string UID_CODE = "";
		public string DATA_STATUS_CODE = "";
		public StreamContext Trans;
		public WebBTNS XWebBTNS = new WebBTNS();

		public void Process()
		{
			ZZBTNS objZZBTNS = new ZZBTNS();
			objZZBTNS.BTNS_CODE = BTNS_CODE;
			objZZBTNS.UID_CODE = UID_CODE;
			objZZBTNS.DATA_STATUS_CODE = DATA_STATUS_CODE;
			objZZBTNS.Trans = Trans;
			objZZBTNS.Process();
			XWebBTNS = new WebBTNS();
			XWebBTNS.Buttons = objZZBTNS.BTNS;
		}
	}

	/// <summary>
	/// Toolbar buttons, each posting its event.
	/// </summary>
	public class WebBTNS
	{
		internal List<VContexts> Buttons = new List<VContexts>();

		internal string Html()
		{
			string html = "";
			foreach (VContexts button in Buttons)
			{
				html += Window.Button(button["CAPTION"], button["EVENT_ARGS"], button["EVENT_STATUS"], button["EVENT_STAGE"], "");
			}
			return html;
		}
	}
}
