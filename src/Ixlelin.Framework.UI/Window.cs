/*
 * Renders one screen as a single HTML page. The Add methods hand over the panels, lookup, form,
 * list and toolbar. OnInit copies posted values into the form's controls and the lookup, so the
 * lookup and form must be added before it runs. Render loads captions and writes the tabs,
 * toolbar, lookup, exceptions, form and, when present and enabled, the list. It ends with every
 * WindowsStatus entry as a hidden input, so that state returns with the next post. Only the list
 * may be left out.
 */
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// One screen as one HTML page: a form posting back to UID_CODE.aspx with the tabs, toolbar,
	/// quick lookup, exceptions, fields and list, and the status and panel stores as hidden
	/// fields. Its one small script fills the click keys and submits.
	/// </summary>
	public class Window
	{
		/// <summary>
		/// th.compulsory adds the star to required captions, tr.pointer highlights the pointed list
		/// row, and tr[onclick] marks rows that can be picked.
		/// </summary>
		private const string STYLE = "body{font-family:sans-serif;margin:1em}div{margin:.4em 0}.exceptions{color:#b00}"
			+ "table.form th{text-align:right;font-weight:normal;padding-left:1em}th.compulsory:after{content:' *';color:#b00}"
			+ "input[readonly],textarea[readonly]{background:#eee}input[type=number]{width:8em}table.list{border-collapse:collapse;margin:.6em 0}"
			+ "table.list td,table.list th{border:1px solid #ccc;padding:2px 6px}table.list tr[onclick]{cursor:pointer}tr.pointer{background:#ffd}";
		/// <summary>
		/// ZZClick fills the four event inputs that Render always writes as hidden fields, then
		/// submits the first form.
		/// </summary>
		private const string SCRIPT = "function ZZClick(args, status, stage, opts){var f = document.forms[0];"
			+ "f.ZZEventArgs.value = args; f.ZZEventStatus.value = status; f.ZZEventStage.value = stage; f.ZZEventOpts.value = opts; f.submit();}"
			+ "\n// Stand-in for the suite's cross-reference refresh, a program not part of this project.\nfunction RefreshData(uget, mode, field){}";
		public StreamContext Trans;
		public string ZZLiveBlock = "";
		public string LOGON_LANG = "";
		public string DbName = "";
		public string UID_CODE = "";
		public string Template = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		/// <summary>
		/// Each entry is written back as a hidden input on Render, so it survives the round trip.
		/// </summary>
		public XStatus WindowsStatus = new XStatus();
		public List<LogisticException> Exceptions = new List<LogisticException>();
		/// <summary>
		/// Starts empty, so Render still works when no panels are added.
		/// </summary>
		private WebPanels _Panels = new WebPanels();
		private WebLookup _Lookup;
		private XForm _Form;
		private WebCellsPanel _Wxf;
		private WebBTNS _ToolBar;

		public void AddPanels(WebPanels objWebPanels)
		{
			_Panels = objWebPanels;
		}

		public void AddLookUp(WebLookup objWebLookup)
		{
			_Lookup = objWebLookup;
		}

		public void AddWebForm(XForm objXForm)
		{
			_Form = objXForm;
		}

		public void AddWxfPanel(WebCellsPanel objWebCellsPanel)
		{
			_Wxf = objWebCellsPanel;
		}

		public void AddToolBar(WebBTNS objWebBTNS)
		{
			_ToolBar = objWebBTNS;
		}

		/// <summary>
		/// Takes the posted values into every control.
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			HttpRequest request = objHttpContext.Request;
			// Captions post nothing and are skipped. Every other control, including those added
			// with AuthObject, takes its posted value, or "" when none was posted.
			foreach (AComponent component in _Form.Components)
			{
				if (!(component is WebCaption))
				{
					component.Text = request[component.Name] ?? "";
				}
			}
			_Lookup.Text = request[_Lookup.Name] ?? "";
			_Lookup.XWebOption.Text = request[_Lookup.XWebOption.Name] ?? "";
		}

		internal static string Click(string args, string status, string stage, string opts)
		{
			// For example, Click("RETRIEVE;PICKUP", "VIEW", "", key) gives
			// "ZZClick('RETRIEVE;PICKUP', 'VIEW', '', 'key')".
			return "ZZClick('" + args + "', '" + status + "', '" + stage + "', '" + opts + "')";
		}

		internal static string Button(string caption, string args, string status, string stage, string opts)
		{
			// Uses type "button" so the button does not submit on its own; ZZClick submits after
			// setting the event keys.
			return "<button type=\"button\"" + AComponent.Attribute("onclick", Click(args, status, stage, opts)) + ">" + HttpUtility.HtmlEncode(caption) + "</button>";
		}

		public void Render(HtmlTextWriter objTextWriter)
		{
			// Captions are reloaded from DbName on every render.
			ZZCaptions captions = new ZZCaptions();
			captions.DbName = DbName;
			captions.LoadCaption();
			StringBuilder html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + UID_CODE + "</title><style>" + STYLE + "</style><script>" + SCRIPT + "</script></head>");
			html.Append("<body><form method=\"post\"" + AComponent.Attribute("action", UID_CODE + ".aspx") + "><div class=\"tabs\">");
			foreach (VContexts tab in _Panels.Tabs)
			{
				// The current tab posts RETRIEVE;ACTIVETAB to reload its record. The other tabs
				// are links that carry the URL-encoded live block to their own page.
				if (tab["TAB_UID_CODE"] == UID_CODE)
				{
					html.Append(Button(tab["CAPTION"], "RETRIEVE;ACTIVETAB", "VIEW", "", ""));
				}
				else
				{
					html.Append("<a" + AComponent.Attribute("href", tab["TAB_UID_CODE"] + ".aspx?ZZLiveBlock=" + HttpUtility.UrlEncode(ZZLiveBlock)) + ">" + HttpUtility.HtmlEncode(tab["CAPTION"]) + "</a>");
				}
			}
			html.Append("</div><div class=\"toolbar\">" + _ToolBar.Html() + "</div><div class=\"lookup\">" + _Lookup.Html(captions) + "</div><ul class=\"exceptions\">");
			foreach (LogisticException exception in Exceptions)
			{
				// Reads "Name: caption (Refx)", and the part in brackets appears only when Refx is
				// set. With Name ECN_NO, Logistic DataMiss and no caption row, it shows "ECN_NO:
				// DataMiss".
				html.Append("<li>" + HttpUtility.HtmlEncode(exception.Name + ": " + captions.Caption(UID_CODE, exception.Logistic) + (exception.Refx == "" ? "" : " (" + exception.Refx + ")")) + "</li>");
			}
			html.Append("</ul>" + _Form.Html(VIEW_STATUS_CODE));
			if (_Wxf != null && _Wxf.IsRender)
			{
				html.Append(_Wxf.Html(captions));
			}
			// Clearing the event keys keeps their inputs on the page for ZZClick to fill and stops
			// the last event from being posted again.
			foreach (string key in new string[] {"ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts"})
			{
				WindowsStatus[key] = "";
			}
			WindowsStatus["IsPostBack"] = "1";
			// Packs the panel values into one field of Base64 "name=value" pairs joined by '|';
			// VContexts.Unpack reads them back.
			WindowsStatus["ZZPanels"] = _Panels.Values.Pack();
			foreach (KeyValuePair<string, string> item in WindowsStatus.Values.Items)
			{
				html.Append("<input type=\"hidden\"" + AComponent.Attribute("name", item.Key) + AComponent.Attribute("value", item.Value) + ">");
			}
			objTextWriter.Write(html.Append("</form></body></html>").ToString());
		}
	}

	/// <summary>
	/// The fields of a form in rows: a field with NEW_LINE starts a row, one with NEW_CELL a
	/// caption and cell of COLSPAN fields' width. AddObject orders them by Index; AuthObject adds
	/// after them, in the order added.
	/// </summary>
	public class XForm
	{
		public string UID_CODE = "";
		public string DbName = "";
		internal List<AComponent> Components = new List<AComponent>();
		/// <summary>
		/// Counts the AddObject components, which fill positions 0 to _Fields-1; AuthObject
		/// components follow them.
		/// </summary>
		private int _Fields = 0;
		private List<VContexts> _Depends = new List<VContexts>();

		public void AddObject(AComponent objComponent)
		{
			// Looks only among those fields for the first one with a larger Index. With Indexes 1
			// and 3 present, adding 2 gives at = 1. Equal Indexes keep the order they were added,
			// and when nothing is larger the field goes at _Fields, ahead of the AuthObject
			// components.
			int at = Components.FindIndex(0, _Fields, field => field.Index > objComponent.Index);
			Components.Insert(at < 0 ? _Fields : at, objComponent);
			_Fields++;
		}

		public void AuthObject(AComponent objComponent)
		{
			Components.Add(objComponent);
		}

		/// <summary>
		/// Rows of FIELD_NAME and DEPEND_FIELD: a field is cleared when the field it depends on
		/// changes.
		/// </summary>
		public void AddXDepend(List<VContexts> Depends)
		{
			// Replaces the earlier list instead of merging with it.
			_Depends = Depends;
		}

		internal string Html(string VIEW_STATUS_CODE)
		{
			StringBuilder html = new StringBuilder("<table class=\"form\">");
			string hidden = "";
			bool open = false;
			foreach (AComponent component in Components)
			{
				// Reset on each render so repeated Html calls do not stack the clearing scripts.
				component.OnChange = "";
				foreach (VContexts depend in _Depends)
				{
					if (depend["DEPEND_FIELD"] == component.Name)
					{
						// A field that two others depend on clears both of them when it changes.
						component.OnChange += "this.form.elements['" + depend["FIELD_NAME"] + "'].value = '';";
					}
				}
				// Hidden controls open no row or cell and are written after the table.
				if (component.STATUS_CODE == "HIDDEN")
				{
					hidden += component.Hidden();
					continue;
				}
				// The first visible control always opens a row, even without NEW_LINE.
				bool line = component.NEW_LINE || !open;
				if (line)
				{
					html.Append((open ? "</td></tr>" : "") + "<tr>");
				}
				if (line || component.NEW_CELL)
				{
					// A new cell closes the previous one, unless a row was just opened.
					html.Append((line ? "" : "</td>") + "<th" + (component.Compulsory ? " class=\"compulsory\"" : "") + ">" + HttpUtility.HtmlEncode(component.Caption) + "</th>");
					// Every field takes a caption column and a value column, so COLSPAN 2 spans 3
					// columns: its own cell plus the next field's caption and cell.
					html.Append("<td" + AComponent.Attribute("colspan", (component.COLSPAN * 2 - 1).ToString()) + AComponent.Attribute("rowspan", component.ROWSPAN.ToString()) + ">");
				}
				open = true;
				// A control with neither NEW_LINE nor NEW_CELL joins the cell still open, beside
				// the previous control.
				html.Append(component.Html(component.Editable(VIEW_STATUS_CODE)));
			}
			// An empty form gives an empty table followed by the hidden controls.
			return html.Append((open ? "</td></tr>" : "") + "</table>" + hidden).ToString();
		}
	}
}
