using System;
using System.Collections.Generic;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI
{
	/// <summary>
	/// A field of a form. It is editable when the window's view status is in its STATUS_CODE list
	/// ("ADDNEW,UPDATE"), read-only but still posted otherwise, and a hidden input for "HIDDEN".
	/// </summary>
	public class AComponent
	{
		public string Name = "";
		public string Text = "";
		public string Caption = "";
		public string STATUS_CODE = "";
		public int Length = 0;
		public int Height = 0;
		public int Decimal_Point = 0;
		public int COLSPAN = 1;
		public int ROWSPAN = 1;
		public int Index = 0;
		public bool Compulsory = false;
		public bool NEW_LINE = false;
		public bool NEW_CELL = true;
		public bool LINE_REVEAL = false;
		/// <summary>
		/// Script run when the field changes, set by XForm for the fields that depend on it.
		/// </summary>
		internal string OnChange = "";

		internal static string Attribute(string name, string value)
		{
			return " " + name + "=\"" + HttpUtility.HtmlEncode(value) + "\"";
		}

		internal bool Editable(string VIEW_STATUS_CODE)
		{
			return VIEW_STATUS_CODE != "" && Array.IndexOf(STATUS_CODE.Split(','), VIEW_STATUS_CODE) >= 0;
		}

		protected string Input(string type, bool editable, string more)
		{
			return "<input" + Attribute("type", type) + Attribute("name", Name) + Attribute("value", Text) + more + (OnChange == "" ? "" : Attribute("onchange", OnChange)) + (editable ? "" : " readonly") + ">";
		}

		internal virtual string Html(bool editable)
		{
			return Input("text", editable, "");
		}

		internal string Hidden()
		{
			return Input("hidden", true, "");
		}
	}

	public class WebTextBox : AComponent
	{
		public string OnBlurEvents = "";
		public string UGET_CODE = "";
		public WebBrowser Browser;
		protected string InputType = "text";
		protected string More = "";

		internal override string Html(bool editable)
		{
			string more = More + (Length > 0 ? Attribute("maxlength", Length.ToString()) + Attribute("size", Math.Min(Length, 40).ToString()) : "");
			more += OnBlurEvents == "" ? "" : Attribute("onblur", OnBlurEvents);
			return Input(InputType, editable, more) + (Browser != null && editable ? Browser.Html(Name) : "");
		}
	}

	public class WebDigitBox : WebTextBox
	{
		public WebDigitBox()
		{
			InputType = "number";
		}
	}

	public class WebFloatBox : WebTextBox
	{
		public WebFloatBox()
		{
			InputType = "number";
			More = Attribute("step", "any");
		}
	}

	/// <summary>
	/// A date in the suite's form yyyy/MM/dd; Title says so.
	/// </summary>
	public class WebDateBox : WebTextBox
	{
		public string Title = "";

		internal override string Html(bool editable)
		{
			More = Attribute("title", Title) + Attribute("placeholder", Title);
			return base.Html(editable);
		}
	}

	public class WebMemoBox : WebTextBox
	{
		internal override string Html(bool editable)
		{
			return "<textarea" + Attribute("name", Name) + Attribute("rows", Math.Max(Height, 2).ToString()) + Attribute("cols", Length.ToString()) + (editable ? "" : " readonly") + ">" + HttpUtility.HtmlEncode(Text) + "</textarea>";
		}
	}

	/// <summary>
	/// Posts "YES" when checked.
	/// </summary>
	public class WebCheckBox : AComponent
	{
		internal override string Html(bool editable)
		{
			return "<input type=\"checkbox\"" + Attribute("name", Name) + " value=\"YES\"" + (Text == "YES" ? " checked" : "") + (editable ? "" : " onclick=\"return false\"") + ">";
		}
	}

	/// <summary>
	/// Text only; not posted.
	/// </summary>
	public class WebCaption : AComponent
	{
		internal override string Html(bool editable)
		{
			return "<span" + Attribute("id", Name) + ">" + HttpUtility.HtmlEncode(Text) + "</span>";
		}
	}

	public class WebHideBox : AComponent
	{
		public WebHideBox()
		{
			STATUS_CODE = "HIDDEN";
		}
	}

	/// <summary>
	/// A browse button that opens UGET_CODE, another program of the suite, for the field; those
	/// programs are not part of this project.
	/// </summary>
	public class WebBrowser
	{
		public string UGET_CODE = "";
		public string Data_Viewer = "";
		public string ACTIVE_FIELD = "";

		internal string Html(string field)
		{
			return "<button type=\"button\"" + AComponent.Attribute("onclick", "window.open('" + UGET_CODE + ".aspx?ACTIVE_FIELD=" + ACTIVE_FIELD + "&Data_Viewer=" + Data_Viewer + "&ZZTarget=" + field + "')") + ">...</button>";
		}
	}

	/// <summary>
	/// A select of its keys; a value other than its keys is not taken. HIDDEN posts its Text,
	/// else its first key.
	/// </summary>
	public class WebOption
	{
		public string Name = "";
		public string STATUS_CODE = "";
		public string VIEW_STATUS_CODE = "";
		public string VIEW_STAGEU_CODE = "";
		private List<string> _Keys = new List<string>();
		private List<string> _Captions = new List<string>();
		private string _Text = "";

		public void Add(string key, string caption)
		{
			_Keys.Add(key);
			_Captions.Add(caption);
		}

		public string Text
		{
			get{return _Text;}
			set{if (_Keys.Contains(value)) _Text = value;}
		}

		internal string Html()
		{
			string text = _Text == "" && _Keys.Count > 0 ? _Keys[0] : _Text;
			if (STATUS_CODE == "HIDDEN")
			{
				return "<input type=\"hidden\"" + AComponent.Attribute("name", Name) + AComponent.Attribute("value", text) + ">";
			}
			string html = "<select" + AComponent.Attribute("name", Name) + ">";
			for (int i = 0; i < _Keys.Count; i++)
			{
				html += "<option" + AComponent.Attribute("value", _Keys[i]) + (_Keys[i] == text ? " selected" : "") + ">" + HttpUtility.HtmlEncode(_Captions[i]) + "</option>";
			}
			return html + "</select>";
		}
	}

	/// <summary>
	/// The quick search: its option, the text and a Find button (RETRIEVE;LOOKUP).
	/// </summary>
	public class WebLookup
	{
		public string Name = "Txt_Quick_Text";
		public string Text = "";
		public string UGET_CODE = "";
		public string DbName = "";
		public StreamContext Trans;
		public WebOption XWebOption = new WebOption();

		internal string Html(ZZCaptions captions)
		{
			return XWebOption.Html() + "<input type=\"text\"" + AComponent.Attribute("name", Name) + AComponent.Attribute("value", Text) + ">" + Window.Button(captions.Caption("lbl_Find"), "RETRIEVE;LOOKUP", "VIEW", "", "");
		}
	}
}
