/*
 * Builds a paged HTML list of query results. OnInit reads the posted page and page-button values,
 * and AddXWhereClause queues extra where clauses. Process then runs the statement of USQL_CODE
 * with those clauses, copies each row into Wxf with a PK_DATA key built from its primary-key
 * columns, and settles which page to show. Html draws the captioned header, that page's rows, a
 * hidden field carrying the page and one button per page. Process must run before Html, since Html
 * reads the Wxf, _Pages and VIEW_STATUS["PAGE"] that Process sets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// The list: the rows of the USQL_CODE query with the added where clauses, PageSize a page.
	/// The page shown follows the record whose PK_DATA is Pointer_Value, which is marked, unless
	/// a page was asked for; each row picks its record (RETRIEVE;PICKUP).
	/// </summary>
	public class WebCellsPanel
	{
		public string Name = "";
		public string UID_CODE = "";
		public string USQL_CODE = "";
		public string STATUS_CODE = "";
		public string DbName = "";
		public string ZZMUKI_EDITION = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		public string ZZEventArgs = "";
		public string Pointer_Value = "";
		public bool IsRender = true;
		public bool WxfLook_Up = false;
		public int PageSize = 15;
		public StreamContext Trans;
		/// <summary>
		/// The list's view state: PAGE, the page shown.
		/// </summary>
		public VContexts VIEW_STATUS = new VContexts();
		internal Wxf Wxf = new Wxf();
		/// <summary>
		/// Page number posted by a page button, or "" when none was pressed; it outranks both the
		/// pointed record and the stored page.
		/// </summary>
		private string _Goto = "";
		/// <summary>
		/// Page count from the last Process; never below 1.
		/// </summary>
		private int _Pages = 1;
		/// <summary>
		/// Kind, column and value triples. They are replayed onto a new query on each Process and
		/// are never removed, so they pile up across calls.
		/// </summary>
		private List<string[]> _Clauses = new List<string[]>();
		private XConvert _Convert = new XConvert();

		public void OnInit(HttpContext objHttpContext)
		{
			// The Name prefix keeps several lists on one form apart. The page comes back from the
			// hidden field that Html writes.
			VIEW_STATUS["PAGE"] = objHttpContext.Request[Name + "_PAGE"] ?? "";
			_Goto = objHttpContext.Request[Name + "_GOTO"] ?? "";
		}

		public void AddXWhereClause(string kind, string column, string value)
		{
			_Clauses.Add(new string[] {kind, column, value});
		}

		public void Process()
		{
			ZZSQLStatement objZZSQLStatement = new ZZSQLStatement();
			objZZSQLStatement.Trans = Trans;
			objZZSQLStatement.UID_CODE = UID_CODE;
			// The clauses must reach the query after the statement is loaded and before Make,
			// which builds SQLStatement from them.
			objZZSQLStatement.Process(USQL_CODE);
			ZZQLite objZZQLite = objZZSQLStatement.oZZQLite;
			foreach (string[] clause in _Clauses)
			{
				objZZQLite.AddXWhereClause(clause[0], clause[1], clause[2]);
			}
			objZZQLite.Make();
			List<AttributeMapping> mappings = objZZQLite.AttributeMappings;
			ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
			objZZCOLUMN.Trans = Trans;
			// Runs parallel to mappings by index: true where ZZCOLUMN marks that table column as
			// part of the primary key.
			List<bool> keys = new List<bool>();
			// A fresh Wxf means a second Process does not add to earlier rows.
			Wxf = new Wxf();
			Wxf.XDeclareStart();
			foreach (AttributeMapping mapping in mappings)
			{
				Wxf.XDeclare(mapping);
				objZZCOLUMN.getDefault(mapping.TableName, mapping.ColumnName);
				keys.Add(objZZCOLUMN.PK_COLUMN_BIT);
			}
			Wxf.XDeclareFinal();
			QueryRows objQueryRows = new QueryRows(Trans);
			objQueryRows.CommandText = objZZQLite.SQLStatement;
			for (objQueryRows.Open(); !objQueryRows.EOF; objQueryRows.MoveNext())
			{
				List<string> pk = new List<string>();
				Wxf.AddNew();
				for (int i = 0; i < mappings.Count; i++)
				{
					// Query columns are read by position, so the mapping order must match the
					// select list.
					Wxf[mappings[i].Name] = objQueryRows[i];
					if (keys[i])
					{
						// Each key becomes Base64 of "COLUMN=value" and the keys are joined by
						// '|', the form Spliter decodes. For example, key ECN_NO with value T001
						// gives the Base64 of "ECN_NO=T001".
						pk.Add(ZZGeneral.Base64Encoder(mappings[i].ColumnName + "=" + objQueryRows[i]));
					}
				}
				Wxf.PK_DATA = string.Join("|", pk);
				Wxf.Update();
			}
			objQueryRows.Close();
			// Rounds up: 31 rows with PageSize 15 give (31+14)/15 = 3 pages, and 0 rows still give
			// 1.
			_Pages = Math.Max(1, (Wxf.Rows.Count + PageSize - 1) / PageSize);
			int pointer = Wxf.Rows.FindIndex(row => row["PK_DATA"] == Pointer_Value);
			// A record found at row index 16 with PageSize 15 gives page 16/15+1 = 2. Text that is
			// not a number reads as 0 and is clamped to 1 below.
			int page = _Goto != "" ? _Convert.ToInt(_Goto) : pointer >= 0 ? pointer / PageSize + 1 : _Convert.ToInt(VIEW_STATUS["PAGE"]);
			VIEW_STATUS["PAGE"] = Math.Min(Math.Max(page, 1), _Pages).ToString();
		}

		internal string Html(ZZCaptions captions)
		{
			StringBuilder html = new StringBuilder("<table class=\"list\"><tr>");
			foreach (string column in Wxf.Columns)
			{
				// The label is "lbl_" plus the column name after its first dot, so
				// "ECNHDTM.ECN_NO" gives "lbl_ECN_NO". A name without a dot is used whole, because
				// IndexOf gives -1.
				html.Append("<th>" + HttpUtility.HtmlEncode(captions.Caption(UID_CODE, "lbl_" + column.Substring(column.IndexOf('.') + 1))) + "</th>");
			}
			int page = _Convert.ToInt(VIEW_STATUS["PAGE"]);
			// On page 2 with PageSize 15 and 20 rows, this covers indexes 15 to 19.
			for (int i = (page - 1) * PageSize; i < Math.Min(page * PageSize, Wxf.Rows.Count); i++)
			{
				VContexts row = Wxf.Rows[i];
				// The leading "</tr>" closes the header row and then each earlier row. In lookup
				// mode a click posts RETRIEVE;PICKUP with the row's PK_DATA as opts.
				html.Append("</tr><tr" + (row["PK_DATA"] == Pointer_Value ? " class=\"pointer\"" : "") + (WxfLook_Up ? AComponent.Attribute("onclick", Window.Click("RETRIEVE;PICKUP", "VIEW", "", row["PK_DATA"])) : "") + ">");
				foreach (string column in Wxf.Columns)
				{
					html.Append("<td>" + HttpUtility.HtmlEncode(row[column]) + "</td>");
				}
			}
			html.Append("</tr></table><input type=\"hidden\"" + AComponent.Attribute("name", Name + "_PAGE") + AComponent.Attribute("value", page.ToString()) + ">");
			// Buttons appear only when there is more than one page. Each one submits Name_GOTO,
			// and the current page's button is disabled.
			for (int i = 1; _Pages > 1 && i <= _Pages; i++)
			{
				html.Append("<button type=\"submit\"" + AComponent.Attribute("name", Name + "_GOTO") + AComponent.Attribute("value", i.ToString()) + (i == page ? " disabled" : "") + ">" + i + "</button>");
			}
			return html.ToString();
		}
	}
}
