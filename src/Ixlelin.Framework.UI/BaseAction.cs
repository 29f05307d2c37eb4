using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// A screen's page: each request runs OnInit, Process and Render, in that order.
	/// </summary>
	public abstract class BaseAction : IHttpHandler
	{
		public StreamContext Trans;
		public string DbName = "";
		public string ZZEventArgs = "";
		public string ZZVIEW_STATUS_CODE = "";

		public bool IsReusable
		{
			get{return false;}
		}

		public void ProcessRequest(HttpContext objHttpContext)
		{
			OnInit(objHttpContext);
			Process();
			HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
			Render(objTextWriter);
			objTextWriter.Flush();
		}

		/// <summary>
		/// Dispatches ZZEventArgs, "action;code": RETRIEVE;code, DEFAULT, SAVE (as the view status
		/// says, ADDNEW or UPDATE), DELETE; none is a first display, and any other action is the
		/// screen's own.
		/// </summary>
		public virtual void Process()
		{
			string[] args = ZZEventArgs.Split(new char[] {';'}, 2);
			string code = args.Length > 1 ? args[1] : "";
			switch (args[0])
			{
				case "":
				case "RETRIEVE":
					OnRetrieve(code);
					break;
				case "DEFAULT":
					OnDefault();
					break;
				case "SAVE":
					if (ZZVIEW_STATUS_CODE == "ADDNEW")
					{
						OnAddNew();
					}
					else if (ZZVIEW_STATUS_CODE == "UPDATE")
					{
						OnUpdate();
					}
					break;
				case "DELETE":
					OnDelete();
					break;
				default:
					OnUserDef(args[0], code);
					break;
			}
		}

		public abstract void OnInit(HttpContext objHttpContext);
		public abstract void Render(HtmlTextWriter objTextWriter);
		public abstract void OnRetrieve(string cDefined_Code);
		public abstract void OnDefault();
		public abstract void OnAddNew();
		public abstract void OnUpdate();
		public abstract void OnDelete();
		public abstract void OnUserDef(string cAction_Code, string cDefined_Code);
	}

	/// <summary>
	/// The page's status store: a value set here, else the request's, else "". Window writes
	/// every value read or set back into the page.
	/// </summary>
	public class XStatus
	{
		internal VContexts Values = new VContexts();
		private HttpRequest _Request;

		public void OnInit(HttpContext objHttpContext)
		{
			_Request = objHttpContext.Request;
		}

		public string this[string key]
		{
			get
			{
				if (!Values.Items.ContainsKey(key))
				{
					Values[key] = _Request == null ? "" : _Request[key] ?? "";
				}
				return Values[key];
			}
			set{Values[key] = value;}
		}
	}

	/// <summary>
	/// The panel store, carried from page to page in the field ZZPanels, and the window's tabs.
	/// </summary>
	public class WebPanels
	{
		internal VContexts Values = new VContexts();
		internal List<VContexts> Tabs = new List<VContexts>();

		public string this[string panel, string key]
		{
			get{return Values[panel + "." + key];}
			set{Values[panel + "." + key] = value;}
		}

		public void setValue(string panel, string key, VContexts value)
		{
			this[panel, key] = value.Pack();
		}

		public VContexts getVContexts(string panel, string key)
		{
			return VContexts.Unpack(this[panel, key]);
		}
	}

	/// <summary>
	/// The tabs of ZZTAB for UID_CODE, and the panel store the request brings.
	/// </summary>
	public class dbTab
	{
		public string UID_CODE = "";
		public StreamContext Trans;
		public WebPanels Panels = new WebPanels();

		public void Create()
		{
			Panels = new WebPanels();
			Panels.Tabs = VContexts.Select(Trans, "TAB_UID_CODE,CAPTION", "FROM ZZTAB WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
			Panels.Values = VContexts.Unpack(ZZGeneral.XRequest("ZZPanels"));
		}
	}

	/// <summary>
	/// The suite's signed-in sessions: a live block of ZZLIVEBLOCK names LOGON_ID and LOGON_LANG.
	/// The suite's sign-in itself is not part of this project; a seeded row stands in for it.
	/// </summary>
	public class XLiveManagement
	{
		private static XLiveManagement _Instance = new XLiveManagement();
		public string DbName = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string ZZLiveBlock]
		{
			get
			{
				List<VContexts> rows = VContexts.Select(new StreamContext(DbName), "LOGON_ID,LOGON_LANG", "FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", ZZLiveBlock);
				return rows.Count == 0 ? new VContexts() : rows[0];
			}
		}
	}
}
