/*
 * Runs a page class end to end in-process: Page wraps a query string in an HttpContext, calls
 * ProcessRequest and returns what was written to the response. Click builds the next request from
 * the last response by scraping its inputs, checked checkboxes, textareas and selected options,
 * then setting the ZZEvent fields and any typed pairs, so each step of a test feeds on the page
 * the previous step produced. Value, Shown and Listed read results back out of the HTML with
 * regexes. DispatchTests checks, with no HTTP at all, which handler Process picks for a given
 * event argument and view status.
 */
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace Ixlelin.Tests
{
	/// <summary>
	/// Each request runs whole, in-process, through UID02805AUI as the web host runs it.
	/// </summary>
	public class PageTests : DbTest
	{
		/// <summary>
		/// Mono's System.Web takes over the configuration when it starts, and outside a web host
		/// it finds no web.config; the test's own App.config is put back in its place.
		/// </summary>
		static PageTests()
		{
			FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
			object configuration = system.GetValue(null);
			// The context is built only for the side effect of starting System.Web and is then
			// discarded.
			new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
			system.SetValue(null, configuration);
		}

		private static string Page(string query)
		{
			StringWriter writer = new StringWriter();
			HttpContext context = new HttpContext(new HttpRequest("UID02805A.aspx", "http://localhost/UID02805A.aspx", query), new HttpResponse(writer));
			// Current is set around the call for code that reads the ambient context, and cleared
			// afterwards so a later request starts without one.
			HttpContext.Current = context;
			new UID02805AUI().ProcessRequest(context);
			HttpContext.Current = null;
			return writer.ToString();
		}

		/// <summary>
		/// Posts the page's form as a browser does after ZZClick, with the typed name/value pairs.
		/// </summary>
		private static string Click(string html, string args, string status, string stage = "", string opts = "", params string[] typed)
		{
			NameValueCollection form = HttpUtility.ParseQueryString("");
			// The pattern needs type, name and value in exactly that order; group 4 is the rest of
			// the tag, searched for "checked".
			foreach (Match input in Regex.Matches(html, "<input type=\"(\\w+)\" name=\"([^\"]*)\" value=\"([^\"]*)\"([^>]*)>"))
			{
				// Unchecked checkboxes are left out as a browser omits them, while every other
				// input, hidden ones included, is sent. For example, a checkbox with value "1" is
				// sent as name=1 only when its tag contains "checked".
				if (input.Groups[1].Value != "checkbox" || input.Groups[4].Value.Contains("checked"))
				{
					form[input.Groups[2].Value] = HttpUtility.HtmlDecode(input.Groups[3].Value);
				}
			}
			// Only one alternative matches at a time and the other's groups are empty, so joining
			// groups 1 and 3 gives the name and groups 2 and 4 the value. A textarea named A
			// holding "hi" yields A=hi. Since . skips newlines, a selected option counts only when
			// it is on the same line as its select.
			foreach (Match field in Regex.Matches(html, "<textarea name=\"([^\"]*)\"[^>]*>([^<]*)<|<select name=\"([^\"]*)\">.*?<option value=\"([^\"]*)\" selected"))
			{
				form[field.Groups[1].Value + field.Groups[3].Value] = HttpUtility.HtmlDecode(field.Groups[2].Value + field.Groups[4].Value);
			}
			// The event fields are set after scraping, so any values in the page never carry over;
			// empty strings are sent rather than left out.
			form["ZZEventArgs"] = args;
			form["ZZEventStatus"] = status;
			form["ZZEventStage"] = stage;
			form["ZZEventOpts"] = opts;
			// typed holds name/value pairs and must have an even count, or typed[i + 1] is out of
			// range; it is applied last so it overrides scraped values.
			for (int i = 0; i < typed.Length; i += 2)
			{
				form[typed[i]] = typed[i + 1];
			}
			return Page(form.ToString());
		}

		private static string Value(string html, string name)
		{
			return HttpUtility.HtmlDecode(Regex.Match(html, "name=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value);
		}

		private static string Shown(string html)
		{
			return Value(html, "Txt_ECNHDTM_ECN_NO");
		}

		private static int Listed(string html)
		{
			// Only rows with an onclick handler are counted, so header rows do not count toward
			// the listed records.
			return Regex.Matches(html, "<tr[^>]*onclick").Count;
		}

		private static void Ecns(int count)
		{
			// Numbers are padded to three digits, so i = 7 gives T007 with "remark 7" and keys
			// sort in creation order up to 999.
			for (int i = 1; i <= count; i++)
			{
				Ecn("T" + i.ToString("000"), "remark " + i);
			}
		}

		[Fact]
		public void OpenShowsTheRecordWithTheLookupTheListTheToolbarAndTheTab()
		{
			Ecns(16);
			string html = Page("ZZLiveBlock=LIVE-DEMO");
			Assert.Equal("T001", Shown(html));
			Assert.Contains("<th>ECN No.</th>", html);
			Assert.Contains("name=\"Txt_Quick_Text\"", html);
			Assert.Contains(">Next</button>", html);
			Assert.Contains(">ECN header</button>", html);
			Assert.Equal(15, Listed(html));
			Assert.Matches("<tr class=\"pointer\"[^>]*><td>T001<", html);
			Assert.Contains("name=\"Wxf_GOTO\" value=\"2\">", html);
			html = Page("ZZLiveBlock=LIVE-DEMO&lnk_ECNHDTM_ECN_NO=T016");
			Assert.Equal("T016", Shown(html));
			Assert.Matches("<tr class=\"pointer\"[^>]*><td>T016<", html);
			Assert.Equal(1, Listed(Click(html, "", "", "", "", "Wxf_GOTO", "2")));
		}

		[Fact]
		public void NavigationMovesThroughTheRecordsAndStopsAtTheEnds()
		{
			Ecns(3);
			// PREV on the first record keeps T001 and reports the first-record message instead of
			// moving.
			string html = Click(Page("ZZLiveBlock=LIVE-DEMO"), "RETRIEVE;PREV", "VIEW");
			Assert.Equal("T001", Shown(html));
			Assert.Contains("ECN_NO: This is the first record.", html);
			Assert.Equal("T002", Shown(html = Click(html, "RETRIEVE;NEXT", "VIEW")));
			Assert.Equal("T003", Shown(html = Click(html, "RETRIEVE;LAST", "VIEW")));
			Assert.Contains("ECN_NO: This is the last record.", html = Click(html, "RETRIEVE;NEXT", "VIEW"));
			Assert.Equal("T003", Shown(html));
			Assert.Equal("T002", Shown(html = Click(html, "RETRIEVE;PREV", "VIEW")));
			Assert.Equal("T001", Shown(Click(html, "RETRIEVE;FIRST", "VIEW")));
			Assert.Equal("T001", Shown(Click(html, "RETRIEVE;CANCEL", "VIEW")));
		}

		[Theory]
		[InlineData("YES", "ZZLOOKUP_ANY_COLUMN", "PUMP")]
		[InlineData("NO", "ECNHDTM.ECN_ODTP_RMKS", "pump")]
		public void LookupShowsTheFirstMatchAndFiltersTheList(string any, string option, string data)
		{
			Exec("INSERT INTO ZZSETTING VALUES (@p0, @p1, @p2)", "ZZLOOKUP_ANY_COLUMN", "", any);
			Ecn("T001", "valve");
			Ecn("T002", "pump");
			Ecn("T003", "pump");
			string html = Page("ZZLiveBlock=LIVE-DEMO");
			Assert.Equal(any == "NO" ? 5 : 0, Regex.Matches(html, "<option").Count);
			html = Click(html, "RETRIEVE;LOOKUP", "VIEW", "", "", "Txt_Quick_Field", option, "Txt_Quick_Text", data);
			Assert.Equal("T002", Shown(html));
			Assert.Equal(2, Listed(html));
		}

		[Fact]
		public void PickingARowShowsItsRecord()
		{
			Ecns(3);
			string html = Page("ZZLiveBlock=LIVE-DEMO");
			// The same encoded key appears in the row's onclick and is posted as ZZEventOpts to
			// pick that row.
			string PK_DATA = ZZGeneral.Base64Encoder("ECN_NO=T003");
			Assert.Contains("&#39;" + PK_DATA + "&#39;)\"><td>T003<", html);
			Assert.Equal("T003", Shown(Click(html, "RETRIEVE;PICKUP", "VIEW", "", PK_DATA)));
		}

		[Fact]
		public void TheTabBringsBackTheLookupTheStageAndTheLastRecord()
		{
			Ecns(3);
			Ecn("T004", "pump");
			string html = Click(Page("ZZLiveBlock=LIVE-DEMO"), "RETRIEVE;LOOKUP", "VIEW", "", "", "Txt_Quick_Text", "pump");
			html = Click(html, "RETRIEVE;PREV", "VIEW", "STAGE2");
			// A fresh request carrying only the ZZPanels value from the last response plus the
			// ACTIVETAB event must restore the lookup, the stage and the record shown before.
			html = Page("ZZLiveBlock=LIVE-DEMO&IsPostBack=1&ZZEventArgs=RETRIEVE;ACTIVETAB&ZZEventStatus=VIEW&ZZPanels=" + HttpUtility.UrlEncode(Value(html, "ZZPanels")));
			Assert.Equal("T003", Shown(html));
			Assert.Equal("pump", Value(html, "Txt_Quick_Text"));
			Assert.Equal("ZZLOOKUP_ANY_COLUMN", Value(html, "Txt_Quick_Field"));
			Assert.Contains("<span id=\"Txt_ECNHDTM_USTAGE_CODE\">STAGE2</span>", html);
			html = Click(html, "RETRIEVE;LOOKUP", "VIEW", "", "", "Txt_Quick_Field", "", "Txt_Quick_Text", "T002");
			Assert.Equal("T002", Shown(html));
			// Looking up with an empty field leaves the stored column empty in the unpacked
			// panels.
			Assert.Equal("", VContexts.Unpack(Value(html, "ZZPanels"))["UID02805A.column"]);
		}

		[Fact]
		public void NewThenSaveStoresADraftUnderTheGeneratedNumber()
		{
			string html = Click(Page("ZZLiveBlock=LIVE-DEMO"), "DEFAULT", "ADDNEW");
			Assert.Equal("ADDNEW", Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("ECN", Value(html, "Txt_ECNHDTM_ODTP_CODE"));
			html = Click(html, "SAVE", "VIEW", "", "", "Txt_ECNHDTM_ECN_ODTP_RMKS", "typed");
			Assert.Contains("ECN_DATE: must be filled in", html);
			Assert.Equal("ADDNEW", Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Contains(">typed</textarea>", html);
			html = Click(html, "SAVE", "VIEW", "", "", "Txt_ECNHDTM_ECN_DATE", "2026/12/14");
			Assert.Equal("ECN000000001", Shown(html));
			Assert.Equal("Draft", Value(html, "Txt_ECNHDTM_ODTP_STATUS"));
			Assert.Equal("VIEW", Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("typed", Rows("SELECT ECN_ODTP_RMKS FROM ECNHDTM WHERE ECN_NO = @p0", "ECN000000001")[0][0]);
		}

		[Fact]
		public void EditThenSaveStoresTheChangeAndShowsItsStamp()
		{
			Ecn("T001", "old");
			string html = Click(Page("ZZLiveBlock=LIVE-DEMO"), "RETRIEVE;", "UPDATE");
			Assert.Equal("UPDATE", Value(html, "ZZVIEW_STATUS_CODE"));
			html = Click(html, "SAVE", "VIEW", "", "", "Txt_ECNHDTM_ECN_ODTP_RMKS", "changed");
			Assert.Equal("changed", Rows("SELECT ECN_ODTP_RMKS FROM ECNHDTM")[0][0]);
			Assert.Contains("<span id=\"Txt_ECNHDTM_UZCHG_USER\">DEMO</span>", html);
			// Sixty-one characters make the save fail, and the page stays in UPDATE with the
			// stored remark unchanged.
			html = Click(Click(html, "RETRIEVE;", "UPDATE"), "SAVE", "VIEW", "", "", "Txt_ECNHDTM_ECN_ODTP_RMKS", new string('x', 61));
			Assert.Contains("UID02805A: 22001: value too long", html);
			Assert.Equal("UPDATE", Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("changed", Rows("SELECT ECN_ODTP_RMKS FROM ECNHDTM")[0][0]);
		}

		[Fact]
		public void DeleteRemovesTheRecordAndItsLinesAndShowsTheNext()
		{
			Ecns(3);
			// A detail line under T002 checks that deleting a header also removes its lines.
			Exec("INSERT INTO ECNDTLM (ECN_NO, LINE_NO) VALUES (@p0, 1)", "T002");
			string html = Click(Page("ZZLiveBlock=LIVE-DEMO&lnk_ECNHDTM_ECN_NO=T002"), "DELETE", "VIEW");
			Assert.Equal("T003", Shown(html));
			// Only the first SELECT uses @p0, so an empty result means no T002 header and no
			// ECNDTLM rows at all.
			Assert.Empty(Rows("SELECT ECN_NO FROM ECNHDTM WHERE ECN_NO = @p0 UNION ALL SELECT ECN_NO FROM ECNDTLM", "T002"));
		}

		[Fact]
		public void AUserDefinedEventChangesNothing()
		{
			Ecns(2);
			string html = Click(Page("ZZLiveBlock=LIVE-DEMO&lnk_ECNHDTM_ECN_NO=T002"), "PRINT;A4", "VIEW");
			Assert.Equal("VIEW", Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("T002", Shown(html));
			// An empty exceptions list shows the user-defined event raised no message.
			Assert.Contains("<ul class=\"exceptions\"></ul>", html);
			Assert.Equal(2, Rows("SELECT ECN_NO FROM ECNHDTM").Count);
		}

		[Fact]
		public void ALogonWithoutRightsSeesNotAccessRightAndNoSecurityBlock()
		{
			Guest();
			Ecns(1);
			string html = Page("ZZLiveBlock=LIVE-GUEST");
			Assert.Contains("UID02805A: You have no right to open this program.", html);
			Assert.Equal("", Shown(html));
			Assert.DoesNotContain("Txt_ECNHDTM_USECURITY_CODE1", html);
			Assert.Contains("Txt_ECNHDTM_USECURITY_CODE1", Page("ZZLiveBlock=LIVE-DEMO"));
		}

		[Fact]
		public void CustomFieldsAppearAsTheirKinds()
		{
			Exec("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, ORDINAL) VALUES (@p0, @p1, @p2, 1), (@p0, @p3, @p4, 2), (@p0, @p5, @p6, 3), (@p0, @p7, @p8, 4)", "UID02805A", "D1", "D", "L1", "L", "N1", "N", "T1", "X");
			string html = Page("ZZLiveBlock=LIVE-DEMO");
			Assert.Contains("<input type=\"text\" name=\"Txt_CDF_D1\" value=\"\" title=", html);
			Assert.Contains("<input type=\"checkbox\" name=\"Txt_CDF_L1\"", html);
			Assert.Contains("<input type=\"number\" name=\"Txt_CDF_N1\" value=\"\" step=\"any\"", html);
			Assert.Contains("<input type=\"text\" name=\"Txt_CDF_T1\" value=\"\" maxlength=", html);
		}
	}

	public class DispatchTests
	{
		/// <summary>
		/// OnInit and Render do nothing, so Process runs without an HttpContext, and each handler
		/// writes its name and arguments into Called.
		/// </summary>
		private class Recorder : BaseAction
		{
			public string Called = "";
			public override void OnInit(HttpContext objHttpContext) {}
			public override void Render(HtmlTextWriter objTextWriter) {}
			public override void OnRetrieve(string cDefined_Code) { Called = "OnRetrieve(" + cDefined_Code + ")"; }
			public override void OnDefault() { Called = "OnDefault"; }
			public override void OnAddNew() { Called = "OnAddNew"; }
			public override void OnUpdate() { Called = "OnUpdate"; }
			public override void OnDelete() { Called = "OnDelete"; }
			public override void OnUserDef(string cAction_Code, string cDefined_Code) { Called = "OnUserDef(" + cAction_Code + "," + cDefined_Code + ")"; }
		}

		/// <summary>
		/// SAVE in VIEW calls no handler and leaves Called empty; everything after the first
		/// semicolon passes whole as the defined code, so PRINT;A4;B becomes OnUserDef(PRINT,A4;B).
		/// </summary>
		[Theory]
		[InlineData("", "VIEW", "OnRetrieve()")]
		[InlineData("RETRIEVE;NEXT", "VIEW", "OnRetrieve(NEXT)")]
		[InlineData("DEFAULT", "VIEW", "OnDefault")]
		[InlineData("SAVE", "ADDNEW", "OnAddNew")]
		[InlineData("SAVE", "UPDATE", "OnUpdate")]
		[InlineData("SAVE", "VIEW", "")]
		[InlineData("DELETE", "VIEW", "OnDelete")]
		[InlineData("PRINT;A4;B", "VIEW", "OnUserDef(PRINT,A4;B)")]
		public void ProcessDispatchesTheEvent(string ZZEventArgs, string ZZVIEW_STATUS_CODE, string called)
		{
			Recorder page = new Recorder { ZZEventArgs = ZZEventArgs, ZZVIEW_STATUS_CODE = ZZVIEW_STATUS_CODE };
			page.Process();
			Assert.Equal(called, page.Called);
		}
	}
}
