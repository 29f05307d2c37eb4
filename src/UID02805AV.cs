/*
 * Builds and renders one screen that pairs a single-record entry form with a paged, searchable
 * list panel, all inside one Window. OnInit restores request state from _STATUS_DATA, creates the
 * StreamContext shared by every helper, lays out the fixed input controls, adds one control per
 * custom-field row from ZZCDF, adds audit captions only for users with the SECURITY_CODE right,
 * and registers the form, lookup and list panel with oWindow. setValue copies control text into
 * the entity and getValue copies the entity back into the controls. Render builds the toolbar,
 * writes the view status and stage back to _STATUS_DATA, turns the lookup choice into a where
 * clause and renders the window. OnInit replaces objWebPanels, so panel values written by getValue
 * before OnInit are lost.
 */
using Dot.StreamObject;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
 
namespace Ixlelin.UserPanel
{
  public class UID02805AV
  {
    /// <summary>
    /// Tag passed to ZZTrace so trace lines from this class can be told apart.
    /// </summary>
    private const string ZFILE_NAME = "UID02805AV";
    /// <summary>
    /// Copied into _WebCellsPanel.ZZMUKI_EDITION during OnInit.
    /// </summary>
    private const string IXLELIN_EDITION = "MIN";
    private XForm oXForm;
    /// <summary>
    /// Stays null until OnInit creates it from DbName. After that it is shared by the converter,
    /// permissions, tab, window, lookup, dependency, custom-field, toolbar and list-panel helpers.
    /// </summary>
    private StreamContext Trans ;
    /// <summary>
    /// Replaced by the panels that dbTab creates in OnInit, so this initial instance holds only
    /// values written before then.
    /// </summary>
    private WebPanels objWebPanels = new WebPanels();
    private XEventArgs objXEventArgs = new XEventArgs();
    private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
    /// <summary>
    /// Request state store bound to the HttpContext in OnInit. Render writes the view status and
    /// stage back into it, and the next OnInit reads them out again, so they survive across
    /// requests.
    /// </summary>
    private XStatus _STATUS_DATA = new XStatus();
    /// <summary>
    /// Holds the search text. Render combines it with _WebOption.Text to build the list panel's
    /// where clause.
    /// </summary>
    private WebLookup _WebLookup = new WebLookup();
    /// <summary>
    /// Holds the column choices for the search box. Its Text is the chosen column key, or a
    /// semicolon list of keys.
    /// </summary>
    private WebOption _WebOption = new WebOption();
    private Window oWindow = new Window();
    private WebBTNS objWebBTNS = new WebBTNS();
    private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
    /// <summary>
    /// These audit and security captions are put on the form only when AccessRight grants
    /// SECURITY_CODE. getValue still sets their Text either way.
    /// </summary>
    private WebCaption objECNHDTM_USECURITY_CODE1 = new WebCaption();
    private WebCaption objECNHDTM_USECURITY_CODE2 = new WebCaption();
    private WebCaption objECNHDTM_USECURITY_CODE3 = new WebCaption();
    private WebCaption objECNHDTM_USECURITY_CODE4 = new WebCaption();
    private WebCaption objECNHDTM_USECURITY_CODE5 = new WebCaption();
    private WebCaption objECNHDTM_USECURITY_CODE6 = new WebCaption();
    private WebCaption objECNHDTM_UZADD_DATE = new WebCaption();
    private WebCaption objECNHDTM_UZADD_USER = new WebCaption();
    private WebCaption objECNHDTM_UZCHG_DATE = new WebCaption();
    private WebCaption objECNHDTM_UZCHG_USER = new WebCaption();
    private WebCaption objECNHDTM_USECURITY_RIGHT = new WebCaption();
    
    /// <summary>
    /// Its Text is set from the view stage on every Render, not from the entity.
    /// </summary>
    private WebCaption objECNHDTM_USTAGE_CODE = new WebCaption();
    /// <summary>
    /// Hidden control placed just after ECN_NO through Index 102002. It is added whatever the
    /// user's rights.
    /// </summary>
    private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
    /// <summary>
    /// Always carries the fixed text UID02805A. It is added through AuthObject outside the access
    /// check.
    /// </summary>
    private WebCaption objECNHDTM_XUID_CODE = new WebCaption();
    
    
    
    
    
    
    /// <summary>
    /// Receives each control built from a custom-field row in OnInit, in the order the rows arrive.
    /// </summary>
    private List<AComponent> _ZZCDFElect = new List<AComponent>();
    /// <summary>
    /// Handed to oWindow just before it renders.
    /// </summary>
    public List<LogisticException> Exceptions = new List<LogisticException>();
    
    private string _ATVT_CODE = "";
    /// <summary>
    /// Key used for captions, permissions, tab panels, custom fields and the list panel. OnInit
    /// sets it again to the same value.
    /// </summary>
    private string UID_CODE   = "UID02805A";
    private string _DbName    = "";
    
    /// <summary>
    /// Starts at NONE. The toolbars in Render read the entity's DATA_STATUS_CODE, not this field.
    /// </summary>
    private string _DATA_STATUS_CODE = "NONE";
    private string _LOGON_LANG = "";
    private string _ZZLiveBlock = "";
    private string _ZZEventOpts = "";
    private string _ZZVIEW_STATUS_CODE = "";
    private string _ZZVIEW_STAGEU_CODE = "";
    private string _ZZEventStatus = "";
    private string _ZZEventStage = "";
    private string _ZZEventArgs = "";
    private string _ZZLOGON_ID = "";
    
    private XConvert _Convert = new XConvert();
    private ZZCaptions _Captions = new ZZCaptions();
    /// <summary>
    /// Record shared by setValue, getValue and Render. It can be swapped through the Entity
    /// property.
    /// </summary>
    private UID02805AE _UID02805AEntity = new UID02805AE();
    
    
    /// <summary>
    /// Input controls for the record, one per entity column. OnInit configures them and adds them
    /// to oXForm.
    /// </summary>
    private WebTextBox objECNHDTM_ECN_NO = new WebTextBox();
    private WebDigitBox objECNHDTM_ODTP_XREV = new WebDigitBox();
    private WebTextBox objECNHDTM_ODTP_STATUS = new WebTextBox();
    private WebTextBox objECNHDTM_ODTP_CODE = new WebTextBox();
    private WebBrowser objECNHDTM_ODTP_CODEBrw = new WebBrowser();
    
    private WebTextBox objECNHDTM_COMP_CODE = new WebTextBox();
    private WebBrowser objECNHDTM_COMP_CODEBrw = new WebBrowser();
    private WebDateBox objECNHDTM_ECN_DATE = new WebDateBox();
    private WebMemoBox objECNHDTM_ECN_ODTP_RMKS = new WebMemoBox();
    
    public UID02805AV()
    {

    }
    /// <summary>
    /// Copies each control's text into the entity through _Convert, so the entity reflects what was
    /// posted. ODTP_XREV goes through ToInt, ECN_DATE through ToDateTime, and the rest through
    /// ToString.
    /// </summary>
    public void setValue()
    {
        _UID02805AEntity.ECN_NO = _Convert.ToString(objECNHDTM_ECN_NO.Text);
        // An empty IsPostBack entry is treated as the first request. Only then is the
        // lnk_ECNHDTM_ECN_NO request value consulted, and only a non-empty value replaces the text
        // box's ECN_NO.
        if (_STATUS_DATA["IsPostBack"] == "")
        {
          if (ZZGeneral.XRequest("lnk_ECNHDTM_ECN_NO") != "")
          {
            _UID02805AEntity.ECN_NO = ZZGeneral.XRequest("lnk_ECNHDTM_ECN_NO");
          }
        }
        
        _UID02805AEntity.ODTP_XREV = _Convert.ToInt(objECNHDTM_ODTP_XREV.Text);
        _UID02805AEntity.ODTP_STATUS = _Convert.ToString(objECNHDTM_ODTP_STATUS.Text);
        _UID02805AEntity.ODTP_CODE = _Convert.ToString(objECNHDTM_ODTP_CODE.Text);
        
        _UID02805AEntity.COMP_CODE = _Convert.ToString(objECNHDTM_COMP_CODE.Text);
        _UID02805AEntity.ECN_DATE = _Convert.ToDateTime(objECNHDTM_ECN_DATE.Text);
        _UID02805AEntity.ECN_ODTP_RMKS = _Convert.ToString(objECNHDTM_ECN_ODTP_RMKS.Text);
    }
    /// <summary>
    /// Reverse of setValue: pushes entity values into the controls for display. It also records
    /// ECN_NO as panel value XECN_NO under UID02805A.
    /// </summary>
    public void getValue()
    {
        objWebPanels["UID02805A", "XECN_NO"] = _Convert.ToString(_UID02805AEntity.ECN_NO);
        objECNHDTM_ECN_NO.Text = _Convert.ToString(_UID02805AEntity.ECN_NO);
        
        objECNHDTM_ODTP_XREV.Text = _Convert.ToString(_UID02805AEntity.ODTP_XREV);
        objECNHDTM_ODTP_STATUS.Text = _Convert.ToString(_UID02805AEntity.ODTP_STATUS);
        objECNHDTM_ODTP_CODE.Text = _Convert.ToString(_UID02805AEntity.ODTP_CODE);
        
        objECNHDTM_COMP_CODE.Text = _Convert.ToString(_UID02805AEntity.COMP_CODE);
        objECNHDTM_ECN_DATE.Text = _Convert.ToString(_UID02805AEntity.ECN_DATE);
        objECNHDTM_ECN_ODTP_RMKS.Text = _Convert.ToString(_UID02805AEntity.ECN_ODTP_RMKS);
        
        // The audit fields are assigned directly without _Convert. USECURITY_RIGHT is the only one
        // that needs ToString.
        objECNHDTM_USECURITY_CODE1.Text = _UID02805AEntity.USECURITY_CODE1;
        objECNHDTM_USECURITY_CODE2.Text = _UID02805AEntity.USECURITY_CODE2;
        objECNHDTM_USECURITY_CODE3.Text = _UID02805AEntity.USECURITY_CODE3;
        objECNHDTM_USECURITY_CODE4.Text = _UID02805AEntity.USECURITY_CODE4;
        objECNHDTM_USECURITY_CODE5.Text = _UID02805AEntity.USECURITY_CODE5;
        objECNHDTM_USECURITY_CODE6.Text = _UID02805AEntity.USECURITY_CODE6;
        objECNHDTM_USECURITY_RIGHT.Text = _UID02805AEntity.USECURITY_RIGHT.ToString();
        objECNHDTM_UZADD_DATE.Text = _UID02805AEntity.UZADD_DATE;
        objECNHDTM_UZADD_USER.Text = _UID02805AEntity.UZADD_USER;
        objECNHDTM_UZCHG_DATE.Text = _UID02805AEntity.UZCHG_DATE;
        objECNHDTM_UZCHG_USER.Text = _UID02805AEntity.UZCHG_USER;
    }
    /// <summary>
    /// Sets up everything Render needs. It runs in order: restore state, open Trans, read logon
    /// data, build panels and captions, lay out the form, add custom and audit fields, then
    /// register the form and list panel with the window.
    /// </summary>
    public void OnInit(HttpContext objHttpContext)
    {
      UID_CODE   = "UID02805A";
      DbName     = ZZGeneral.DbName();
      
      // The store has to be bound to the request before the reads and writes below.
      _STATUS_DATA.OnInit(objHttpContext);
      _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
      _STATUS_DATA["ZZUSQL_CODE"] = "QID02805A";
    

      // Copy the stored event and view values into this object's properties. The view status and
      // stage are the pair Render writes back.
      ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
      ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
      LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
      ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
      ZZEventStage = _STATUS_DATA["ZZEventStage"];
      ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
      
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
			

      Trans = new StreamContext(DbName);
      ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);

      XLiveManagement objLives = XLiveManagement.getInstance();
      objLives.DbName = DbName;
      ZZLOGON_ID = objLives[ZZLiveBlock].getValue("LOGON_ID");
      // A language already held in the status data wins. The live block's LOGON_LANG is used only
      // when that entry is empty.
      if (LOGON_LANG == "") {
      LOGON_LANG = objLives[ZZLiveBlock].getValue("LOGON_LANG");}
      
      _Convert.ZZLiveBlock = ZZLiveBlock;
      _Convert.Trans = Trans;
      _Captions = new ZZCaptions();
      _Captions.DbName = DbName;
      _DocsPermission.Trans = Trans;
			// The tab object builds the panel set for this screen. It replaces objWebPanels, and
			// the window receives the same set.
			dbTab objDbTab = new dbTab();


      objDbTab.UID_CODE = UID_CODE;
      objDbTab.Trans = Trans;
      objDbTab.Create();
			objWebPanels = objDbTab.Panels;
      oWindow.AddPanels(objWebPanels);
      oWindow.Trans = Trans;
      oWindow.ZZLiveBlock = ZZLiveBlock;
      oWindow.LOGON_LANG = LOGON_LANG;
      
      ZZSetting pSetting = new ZZSetting();
      pSetting.Trans = Trans;



      // Captions are loaded here, ahead of the first Caption lookup below.
      _Captions.LoadCaption();
      
      // The search option starts in VIEW status.
      _WebOption.Name = "Txt_Quick_Field";
      _WebOption.STATUS_CODE = "VIEW";
      _WebOption.VIEW_STATUS_CODE = "VIEW";
      
      // The ZZLOOKUP_ANY_COLUMN setting defaults to YES. When it is true, an any-column entry is
      // listed first, and STATUS_CODE and VIEW_STAGEU_CODE become HIDDEN while VIEW_STATUS_CODE
      // stays VIEW.
      bool IsLOOKUP_ANY_COLUMN = pSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
      if (IsLOOKUP_ANY_COLUMN) 
      {
        _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
        _WebOption.STATUS_CODE = "HIDDEN";
        _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
      }
      
      // Column keys use the table.column form that Render passes to AddXWhereClause. These five
      // match the SEARCH list in Render; ODTP_XREV and ECN_DATE are not offered.
      _WebOption.Add("ECNHDTM.ECN_NO", _Captions.Caption(UID_CODE, "lbl_ECN_NO"));
      _WebOption.Add("ECNHDTM.ODTP_STATUS", _Captions.Caption(UID_CODE, "lbl_ODTP_STATUS"));
      _WebOption.Add("ECNHDTM.ODTP_CODE", _Captions.Caption(UID_CODE, "lbl_ODTP_CODE"));
      
      _WebOption.Add("ECNHDTM.COMP_CODE", _Captions.Caption(UID_CODE, "lbl_COMP_CODE"));
      _WebOption.Add("ECNHDTM.ECN_ODTP_RMKS", _Captions.Caption(UID_CODE, "lbl_ECN_ODTP_RMKS"));
      _WebLookup.UGET_CODE = "QDD02805A";
      _WebLookup.Trans = Trans;
      _WebLookup.DbName = DbName;
      _WebLookup.XWebOption = _WebOption;
      oWindow.AddLookUp(_WebLookup);


      XOption objXOption = new XOption();
      objXOption.UID_CODE = UID_CODE;
      objXOption.Trans = Trans;

      XDepend objXDepend = new XDepend();
      objXDepend.UID_CODE = UID_CODE;
      objXDepend.Trans = Trans;
      
			ZZCDF objZZCDF = new ZZCDF();
			objZZCDF.UID_CODE = UID_CODE;
			objZZCDF.Trans = Trans;
      oXForm = new XForm();
      oXForm.UID_CODE = UID_CODE;
      oXForm.DbName = DbName;


      // Index orders the fixed controls from 102000 to 108000 in steps of 1000. NEW_LINE true
      // starts a row, so ECN_NO, ODTP_XREV and ODTP_STATUS share a row, ODTP_CODE, COMP_CODE and
      // ECN_DATE share the next, and remarks stand alone.
      objECNHDTM_ECN_NO.Name = "Txt_ECNHDTM_ECN_NO"; 
      objECNHDTM_ECN_NO.OnBlurEvents = "";
      objECNHDTM_ECN_NO.Length = 12;
      objECNHDTM_ECN_NO.Height = 0;
      objECNHDTM_ECN_NO.Decimal_Point = 0;
      objECNHDTM_ECN_NO.STATUS_CODE = "";
      objECNHDTM_ECN_NO.Compulsory = false;
      objECNHDTM_ECN_NO.Caption = _Captions.Caption(UID_CODE, "lbl_ECN_NO");
      objECNHDTM_ECN_NO.COLSPAN = 1;
      objECNHDTM_ECN_NO.ROWSPAN = 1;
      objECNHDTM_ECN_NO.Index = 102000;
      objECNHDTM_ECN_NO.NEW_LINE = true;
      objECNHDTM_ECN_NO.NEW_CELL = true;
      objECNHDTM_ECN_NO.LINE_REVEAL = false;
      oXForm.AddObject(objECNHDTM_ECN_NO);
      
      objECNHDTM_ODTP_XREV.Name = "Txt_ECNHDTM_ODTP_XREV"; 
      objECNHDTM_ODTP_XREV.OnBlurEvents = "";
      objECNHDTM_ODTP_XREV.Length = 10;
      objECNHDTM_ODTP_XREV.Height =  0;
      objECNHDTM_ODTP_XREV.Decimal_Point = 0;
      objECNHDTM_ODTP_XREV.STATUS_CODE = "";
      objECNHDTM_ODTP_XREV.Compulsory = false;
      objECNHDTM_ODTP_XREV.Caption = _Captions.Caption(UID_CODE, "lbl_ODTP_XREV");          
      objECNHDTM_ODTP_XREV.COLSPAN = 1;
      objECNHDTM_ODTP_XREV.ROWSPAN = 1;
      objECNHDTM_ODTP_XREV.Index = 103000;
      objECNHDTM_ODTP_XREV.NEW_LINE = false;
      objECNHDTM_ODTP_XREV.NEW_CELL = true;
      objECNHDTM_ODTP_XREV.LINE_REVEAL = false;
      oXForm.AddObject(objECNHDTM_ODTP_XREV);

      objECNHDTM_ODTP_STATUS.Name = "Txt_ECNHDTM_ODTP_STATUS"; 
      objECNHDTM_ODTP_STATUS.OnBlurEvents = "";
      objECNHDTM_ODTP_STATUS.Length = 8;
      objECNHDTM_ODTP_STATUS.Height = 0;
      objECNHDTM_ODTP_STATUS.Decimal_Point = 0;
      objECNHDTM_ODTP_STATUS.STATUS_CODE = "";
      objECNHDTM_ODTP_STATUS.Compulsory = false;
      objECNHDTM_ODTP_STATUS.Caption = _Captions.Caption(UID_CODE, "lbl_ODTP_STATUS");          
      objECNHDTM_ODTP_STATUS.COLSPAN = 1;
      objECNHDTM_ODTP_STATUS.ROWSPAN = 1;
      objECNHDTM_ODTP_STATUS.Index = 104000;
      objECNHDTM_ODTP_STATUS.NEW_LINE = false;
      objECNHDTM_ODTP_STATUS.NEW_CELL = true;
      objECNHDTM_ODTP_STATUS.LINE_REVEAL = false;
      oXForm.AddObject(objECNHDTM_ODTP_STATUS);

      objECNHDTM_ODTP_CODE.Name = "Txt_ECNHDTM_ODTP_CODE"; 
      objECNHDTM_ODTP_CODE.OnBlurEvents = "";
      objECNHDTM_ODTP_CODE.Length = 8;
      objECNHDTM_ODTP_CODE.Height = 0;
      objECNHDTM_ODTP_CODE.Decimal_Point = 0;
      // STATUS_CODE holds a comma-separated list of data statuses. Here it is ADDNEW only, while
      // date and remarks use ADDNEW,UPDATE and the first three fields leave it empty.
      objECNHDTM_ODTP_CODE.STATUS_CODE = "ADDNEW";
      objECNHDTM_ODTP_CODE.Compulsory = true;
      objECNHDTM_ODTP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_ODTP_CODE");          
      objECNHDTM_ODTP_CODE.COLSPAN = 1;
      objECNHDTM_ODTP_CODE.ROWSPAN = 1;
      objECNHDTM_ODTP_CODE.Index = 105000;
      objECNHDTM_ODTP_CODE.NEW_LINE = true;
      objECNHDTM_ODTP_CODE.NEW_CELL = true;
      objECNHDTM_ODTP_CODE.LINE_REVEAL = false;
      oXForm.AddObject(objECNHDTM_ODTP_CODE);
      
      // Attaches a browse picker. The blur handler set at 280 is overwritten with a RefreshData
      // call keyed by the same UGET_CODE the picker uses.
      objECNHDTM_ODTP_CODE.Browser = objECNHDTM_ODTP_CODEBrw;
      objECNHDTM_ODTP_CODEBrw.UGET_CODE = "BXD20047A";
      objECNHDTM_ODTP_CODEBrw.Data_Viewer = "";
      objECNHDTM_ODTP_CODEBrw.ACTIVE_FIELD = "ZUODTPTM.ODTP_CODE";
      objECNHDTM_ODTP_CODE.OnBlurEvents = "RefreshData('BXD20047A','XREF','Txt_ECNHDTM_ODTP_CODE');";
      objECNHDTM_ODTP_CODE.UGET_CODE = "BXD20047A";
      
      objECNHDTM_COMP_CODE.Name = "Txt_ECNHDTM_COMP_CODE"; 
      objECNHDTM_COMP_CODE.OnBlurEvents = "";
      objECNHDTM_COMP_CODE.Length = 8;
      objECNHDTM_COMP_CODE.Height = 0;
      objECNHDTM_COMP_CODE.Decimal_Point = 0;
      objECNHDTM_COMP_CODE.STATUS_CODE = "ADDNEW";
      objECNHDTM_COMP_CODE.Compulsory = false;
      objECNHDTM_COMP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_COMP_CODE");          
      objECNHDTM_COMP_CODE.COLSPAN = 1;
      objECNHDTM_COMP_CODE.ROWSPAN = 1;
      objECNHDTM_COMP_CODE.Index = 106000;
      objECNHDTM_COMP_CODE.NEW_LINE = false;
      objECNHDTM_COMP_CODE.NEW_CELL = true;
      objECNHDTM_COMP_CODE.LINE_REVEAL = false;
      oXForm.AddObject(objECNHDTM_COMP_CODE);
      
      // Same picker pattern as ODTP_CODE. ACTIVE_FIELD names the column the picker returns.
      objECNHDTM_COMP_CODE.Browser = objECNHDTM_COMP_CODEBrw;
      objECNHDTM_COMP_CODEBrw.UGET_CODE = "COMP_CODE";
      objECNHDTM_COMP_CODEBrw.Data_Viewer = "";
      objECNHDTM_COMP_CODEBrw.ACTIVE_FIELD = "ZNCOMPTM.COMP_CODE";
      objECNHDTM_COMP_CODE.OnBlurEvents = "RefreshData('COMP_CODE','XREF','Txt_ECNHDTM_COMP_CODE');";
      objECNHDTM_COMP_CODE.UGET_CODE = "COMP_CODE";
      
      objECNHDTM_ECN_DATE.Name = "Txt_ECNHDTM_ECN_DATE"; 
      objECNHDTM_ECN_DATE.OnBlurEvents = "";
      objECNHDTM_ECN_DATE.Length = 0;
      objECNHDTM_ECN_DATE.Height =  0;
      objECNHDTM_ECN_DATE.Decimal_Point = 0;
      objECNHDTM_ECN_DATE.STATUS_CODE = "ADDNEW,UPDATE";
      objECNHDTM_ECN_DATE.Compulsory = true;
      objECNHDTM_ECN_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_ECN_DATE");          
      objECNHDTM_ECN_DATE.COLSPAN = 1;
      objECNHDTM_ECN_DATE.ROWSPAN = 1;
      objECNHDTM_ECN_DATE.Index = 107000;
      objECNHDTM_ECN_DATE.NEW_LINE = false;
      objECNHDTM_ECN_DATE.NEW_CELL = true;
      objECNHDTM_ECN_DATE.LINE_REVEAL = false;
      objECNHDTM_ECN_DATE.Title = _Captions.Caption("lbl_Date_Column_Title");
      oXForm.AddObject(objECNHDTM_ECN_DATE);

      objECNHDTM_ECN_ODTP_RMKS.Name = "Txt_ECNHDTM_ECN_ODTP_RMKS"; 
      objECNHDTM_ECN_ODTP_RMKS.OnBlurEvents = "";
      objECNHDTM_ECN_ODTP_RMKS.Length = 60;
      objECNHDTM_ECN_ODTP_RMKS.Height = 0;
      objECNHDTM_ECN_ODTP_RMKS.Decimal_Point = 0;
      objECNHDTM_ECN_ODTP_RMKS.STATUS_CODE = "ADDNEW,UPDATE";
      objECNHDTM_ECN_ODTP_RMKS.Compulsory = false;
      objECNHDTM_ECN_ODTP_RMKS.Caption = _Captions.Caption(UID_CODE, "lbl_ECN_ODTP_RMKS");          
      // Remarks span four columns, giving them a row to themselves.
      objECNHDTM_ECN_ODTP_RMKS.COLSPAN = 4;
      objECNHDTM_ECN_ODTP_RMKS.ROWSPAN = 1;
      objECNHDTM_ECN_ODTP_RMKS.Index = 108000;
      objECNHDTM_ECN_ODTP_RMKS.NEW_LINE = true;
      objECNHDTM_ECN_ODTP_RMKS.NEW_CELL = true;
      objECNHDTM_ECN_ODTP_RMKS.LINE_REVEAL = false;
      oXForm.AddObject(objECNHDTM_ECN_ODTP_RMKS);
      

      // Builds one control per custom-field row. The control type comes from CDF_TP_CODE: D gives
      // a date box, L a check box, N a float box, and any other or empty code a text box.
      objZZCDF.Process();
      foreach (VContexts objRow in objZZCDF.ZZCDFS)
      {
        AComponent objFormInfo;
        switch(objRow.getValue("CDF_TP_CODE"))
        {
          case "D": 
                    objFormInfo = new WebDateBox();
                    break;
          case "L":
                    objFormInfo = new WebCheckBox();
                    break;
          case "N":
                    objFormInfo = new WebFloatBox();
                    break;
          default:
                    objFormInfo = new WebTextBox();
                    break;
        }
            
        // For a row with CDF_CODE X1, the control is named Txt_CDF_X1.
        objFormInfo.Name = "Txt_CDF_" + objRow.getValue("CDF_CODE");
        
        
        objFormInfo.Length = objRow.getInteger("CDF_LENGTH");     
        objFormInfo.Height = 1;
        objFormInfo.Decimal_Point = objRow.getInteger("DECIMAL_POINT");
        objFormInfo.STATUS_CODE = objRow.getValue("STATUS_CODE");
        // A field is required exactly when its column is not nullable.
        objFormInfo.Compulsory = !objRow.getBoolean("COLUMN_NULLABLE");
        // A non-empty LABEL_ID is looked up as a caption. Otherwise the row's CDF_NAME01 text is
        // shown as is.
        if (objRow.getValue("LABEL_ID") != "")
        {
          objFormInfo.Caption = _Captions.Caption(UID_CODE, objRow.getValue("LABEL_ID"));
        }
        else
        {
          objFormInfo.Caption = objRow.getValue("CDF_NAME01");
        }
        objFormInfo.COLSPAN = 1;
        objFormInfo.ROWSPAN = 1;
        // Custom fields take their position from the row's ORDINAL rather than from the fixed
        // 1000-step numbering.
        objFormInfo.Index = objRow.getInteger("ORDINAL");
        objFormInfo.NEW_LINE = true;
        objFormInfo.NEW_CELL = true;
        objFormInfo.LINE_REVEAL = false;
        _ZZCDFElect.Add(objFormInfo);
        oXForm.AddObject(objFormInfo);
      }
          
      // Audit and security captions go through AuthObject only when the logon user has the
      // SECURITY_CODE right. NEW_LINE groups them in pairs: codes 1-2, 3-4, 5-6, right with stage,
      // add date with user, and change date with user.
      if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
      {
        objECNHDTM_USECURITY_CODE1.NEW_LINE = true;
        objECNHDTM_USECURITY_CODE1.Name = "Txt_ECNHDTM_USECURITY_CODE1";
        objECNHDTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
        oXForm.AuthObject(objECNHDTM_USECURITY_CODE1);
        
        objECNHDTM_USECURITY_CODE2.Name = "Txt_ECNHDTM_USECURITY_CODE2";
        objECNHDTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
        oXForm.AuthObject(objECNHDTM_USECURITY_CODE2);

        objECNHDTM_USECURITY_CODE3.NEW_LINE = true;
        objECNHDTM_USECURITY_CODE3.Name = "Txt_ECNHDTM_USECURITY_CODE3";
        objECNHDTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
        oXForm.AuthObject(objECNHDTM_USECURITY_CODE3);

        objECNHDTM_USECURITY_CODE4.Name = "Txt_ECNHDTM_USECURITY_CODE4";
        objECNHDTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
        oXForm.AuthObject(objECNHDTM_USECURITY_CODE4);

        objECNHDTM_USECURITY_CODE5.NEW_LINE = true;
        objECNHDTM_USECURITY_CODE5.Name = "Txt_ECNHDTM_USECURITY_CODE5";
        objECNHDTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
        oXForm.AuthObject(objECNHDTM_USECURITY_CODE5);

        objECNHDTM_USECURITY_CODE6.Name = "Txt_ECNHDTM_USECURITY_CODE6";
        objECNHDTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
        oXForm.AuthObject(objECNHDTM_USECURITY_CODE6);

        objECNHDTM_USECURITY_RIGHT.NEW_LINE = true;
        objECNHDTM_USECURITY_RIGHT.Name = "Txt_ECNHDTM_USECURITY_RIGHT";
        objECNHDTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
        oXForm.AuthObject(objECNHDTM_USECURITY_RIGHT);


        objECNHDTM_USTAGE_CODE.NEW_LINE = false;
        objECNHDTM_USTAGE_CODE.Name = "Txt_ECNHDTM_USTAGE_CODE";
        objECNHDTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
        oXForm.AuthObject(objECNHDTM_USTAGE_CODE);
        
        objECNHDTM_UZADD_DATE.NEW_LINE = true;
        objECNHDTM_UZADD_DATE.Name = "Txt_ECNHDTM_UZADD_DATE";
        objECNHDTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
        oXForm.AuthObject(objECNHDTM_UZADD_DATE);
        objECNHDTM_UZADD_USER.Name = "Txt_ECNHDTM_UZADD_USER";
        objECNHDTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
        oXForm.AuthObject(objECNHDTM_UZADD_USER);

        objECNHDTM_UZCHG_DATE.NEW_LINE = true;
        objECNHDTM_UZCHG_DATE.Name = "Txt_ECNHDTM_UZCHG_DATE";
        objECNHDTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
        oXForm.AuthObject(objECNHDTM_UZCHG_DATE);
        objECNHDTM_UZCHG_USER.Name = "Txt_ECNHDTM_UZCHG_USER";
        objECNHDTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
        oXForm.AuthObject(objECNHDTM_UZCHG_USER);        
      }
      // Added with HIDDEN status whatever the user's rights.
      objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
      objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
      objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
      objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
      objDATA_VFS_UXDIR_CODE.Index = 102002;
      objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
      oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

      objECNHDTM_XUID_CODE.NEW_LINE = true;
      objECNHDTM_XUID_CODE.Name = "Txt_ECNHDTM_XUID_CODE";
      objECNHDTM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
      objECNHDTM_XUID_CODE.Text = "UID02805A";
      oXForm.AuthObject(objECNHDTM_XUID_CODE);
      // Dependencies are processed after every control, fixed or custom, has been added.
      objXDepend.Process();
      oXForm.AddXDepend(objXDepend.Depends);

      // The form is handed to the window only once it is complete.
      oWindow.AddWebForm(oXForm);


      // The list panel shows 15 rows per page. It uses the same QID02805A code that OnInit stored
      // as ZZUSQL_CODE.
      _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;      
      _WebCellsPanel.Name = "Wxf";
      
      
      _WebCellsPanel.UID_CODE = UID_CODE;
      _WebCellsPanel.USQL_CODE = "QID02805A";
      _WebCellsPanel.STATUS_CODE = "VIEW";
      _WebCellsPanel.IsRender = true;      
      _WebCellsPanel.DbName = DbName;
      _WebCellsPanel.PageSize = 15;

      // The panel's OnInit runs after its codes and DbName are set, and before the lookup flag is
      // switched on.
      _WebCellsPanel.OnInit(objHttpContext);
      _WebCellsPanel.WxfLook_Up = true;
      // USQL_CODE was set to a non-empty value above. The window gets the panel only while it
      // stays non-empty.
      if (_WebCellsPanel.USQL_CODE != "")
      {
        oWindow.AddWxfPanel(_WebCellsPanel);
      }
      oWindow.DbName = DbName;
      // The window is initialised last, after the lookup, form and list panel are attached.
      oWindow.OnInit(objHttpContext);
    }
    /// <summary>
    /// Renders the screen for the current entity. It fills toolbars, syncs view state, applies any
    /// search and renders the window, and it relies on Trans and the panels that OnInit set up.
    /// </summary>
    public void Render(HtmlTextWriter objTextWriter)
    {
      // Publishes the list panel's view status and the current stage as panel values under
      // UID02805A.
      objWebPanels.setValue("UID02805A", "view_status", _WebCellsPanel.VIEW_STATUS);
			objWebPanels["UID02805A", "stage"] = ZZVIEW_STAGEU_CODE;



      dbToolbar objdbToolbar = new dbToolbar();
      objdbToolbar.BTNS_CODE = "BASIC;";
      objdbToolbar.UID_CODE = UID_CODE;
      objdbToolbar.Trans = Trans;
      objdbToolbar.DATA_STATUS_CODE = _UID02805AEntity.DATA_STATUS_CODE;
      objdbToolbar.Process();
      objWebBTNS = objdbToolbar.XWebBTNS;
      
      ZZBTNS objZZBTNS_FUNS = new ZZBTNS();
      objZZBTNS_FUNS.BTNS_CODE = "UID02805A_FUNS;Basic_VFS";
      objZZBTNS_FUNS.UID_CODE = UID_CODE;
      objZZBTNS_FUNS.BTN_CLASS_CODE = "FUNS";
      objZZBTNS_FUNS.Trans = Trans;
      objZZBTNS_FUNS.DATA_STATUS_CODE = _UID02805AEntity.DATA_STATUS_CODE;
      objZZBTNS_FUNS.Process();

      if (objZZBTNS_FUNS.BTNS != null)
      {
      }
      ZZBTNS objZZBTNS_PRINT = new ZZBTNS();
      objZZBTNS_PRINT.BTNS_CODE = "ADVANCE;UID02805A";
      objZZBTNS_PRINT.UID_CODE = UID_CODE;
      objZZBTNS_PRINT.BTN_CLASS_CODE = "PRINT";
      objZZBTNS_PRINT.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
      objZZBTNS_PRINT.Trans = Trans;
      objZZBTNS_PRINT.DATA_STATUS_CODE = _UID02805AEntity.DATA_STATUS_CODE;
      objZZBTNS_PRINT.Process();

      if (objZZBTNS_PRINT.BTNS != null)
      {
      }
      oWindow.AddToolBar(objWebBTNS);
      
      
      objECNHDTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
      _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
      _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
      
      oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
      oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
      
      _WebCellsPanel.Trans = Trans;
      _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
      _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
      _WebCellsPanel.ZZEventArgs = ZZEventArgs;
      // Points the list panel at the entity's key value.
      _WebCellsPanel.Pointer_Value = _UID02805AEntity.PK_DATA;
      
      // A search is applied only when both a column choice and search text are present.
      if (_WebCellsPanel.USQL_CODE != "")
      {
        if (_WebOption.Text != "" && _WebLookup.Text != "")
        {
          // SEARCH starts with a semicolon, giving ";ECNHDTM.ECN_NO;...;ECNHDTM.ECN_ODTP_RMKS",
          // the same five keys added to _WebOption in OnInit.
          string SEARCH = "";
          SEARCH += ";ECNHDTM.ECN_NO";
          SEARCH += ";ECNHDTM.ODTP_STATUS";
          SEARCH += ";ECNHDTM.ODTP_CODE";
          
          SEARCH += ";ECNHDTM.COMP_CODE";
          SEARCH += ";ECNHDTM.ECN_ODTP_RMKS";
          ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx"+_WebOption.Text);
          
          // A semicolon means several columns were chosen, so the text is passed on in any-column
          // mode.
          if (_WebOption.Text.IndexOf(";") >= 0)
          {
            _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",_WebOption.Text, _WebLookup.Text);
          }
          else // one column to find
          {
            // The any-column entry expands to all five SEARCH columns. Any other single key is
            // searched alone with an empty mode; for example, COMP_CODE with text A1 calls
            // AddXWhereClause("", "ECNHDTM.COMP_CODE", "A1").
            if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN") 
            {
              _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",SEARCH, _WebLookup.Text);
            }
            else
            {
              _WebCellsPanel.AddXWhereClause("",_WebOption.Text, _WebLookup.Text);
            }
          }
        }
      }
      // The panel is processed only after its view state, pointer and any where clause are set.
      _WebCellsPanel.Process();


      // The window receives the updated status data and any collected exceptions before it
      // renders.
      oWindow.WindowsStatus = _STATUS_DATA;
      oWindow.UID_CODE = "UID02805A";
      oWindow.Template = ""; 
      oWindow.Trans = Trans;
      oWindow.Exceptions = Exceptions;
      oWindow.Render(objTextWriter);
    }
    
    /// <summary>
    /// Swapping the entity changes what setValue fills, what getValue displays and which data
    /// status and key Render uses.
    /// </summary>
    public UID02805AE Entity
    {
      get
      {
        return _UID02805AEntity;
      }
      set
      {
        _UID02805AEntity = value;
      }
    }
    /// <summary>
    /// The search text that Render reads when building the where clause.
    /// </summary>
    public string ZZLookup
    {
      get
      {
        return _WebLookup.Text;
      }
      set
      {
        _WebLookup.Text = value;
      }
    }
    /// <summary>
    /// The chosen column key or keys that Render reads to pick the search mode.
    /// </summary>
    public string ZZWebOption
    {
      get
      {
        return _WebOption.Text;
      }
      set
      {
        _WebOption.Text = value;
      }
    }
    
    /// <summary>
    /// Replaced during OnInit, so callers should read it afterwards.
    /// </summary>
    public WebPanels ZZPanels
    {
      get
      {
        return objWebPanels;
      }
      set
      {
        objWebPanels = value;
      }
    }
    /// <summary>
    /// OnInit overwrites this with ZZGeneral.DbName() before using it.
    /// </summary>
    public string DbName
    {
      get
      {
        return _DbName;
      }
      set
      {
        _DbName = value;
      }
    }
    /// <summary>
    /// Key into XLiveManagement for the logon values. OnInit loads it from the status data.
    /// </summary>
    public string ZZLiveBlock
    {
      get
      {
        return _ZZLiveBlock;
      }
      set
      {
        _ZZLiveBlock = value;
      }
    }
    public string ZZLOGON_ID
    {
      get
      {
        return _ZZLOGON_ID;
      }
      set
      {
        _ZZLOGON_ID = value;
      }
    }
    public string ZZEventOpts
    {
      get
      {
        return _ZZEventOpts;
      }
      set
      {
        _ZZEventOpts = value;
      }
    }
    /// <summary>
    /// Loaded in OnInit and written back to the status data in Render.
    /// </summary>
    public string ZZVIEW_STATUS_CODE
    {
      get
      {
        return _ZZVIEW_STATUS_CODE;
      }
      set
      {
        _ZZVIEW_STATUS_CODE = value;
      }
    }
    public string ZZVIEW_STAGEU_CODE
    {
      get
      {
        return _ZZVIEW_STAGEU_CODE;
      }
      set
      {
        _ZZVIEW_STAGEU_CODE = value;
      }
    }
    public string ZZEventStatus
    {
      get
      {
        return _ZZEventStatus;
      }
      set
      {
        _ZZEventStatus = value;
      }
    }
    public string ZZEventStage
    {
      get
      {
        return _ZZEventStage;
      }
      set
      {
        _ZZEventStage = value;
      }
    }
    /// <summary>
    /// Loaded in OnInit and forwarded to the list panel in Render.
    /// </summary>
    public string ZZEventArgs
    {
      get
      {
        return _ZZEventArgs;
      }
      set
      {
        _ZZEventArgs = value;
      }
    }
    /// <summary>
    /// OnInit falls back to the live block's language when this is empty.
    /// </summary>
    public string LOGON_LANG
    {
      get
      {
        return _LOGON_LANG;
      }
      set
      {
        _LOGON_LANG = value;
      }
    }
    public string ATVT_CODE
    {
      get
      {
        return _ATVT_CODE;
      }
      set
      {
        _ATVT_CODE = value;
      }
    }
    /// <summary>
    /// Exposes the field that starts at NONE; the toolbars in Render use the entity's status
    /// instead.
    /// </summary>
    public string DATA_STATUS_CODE
    {
      get
      {
        return _DATA_STATUS_CODE;
      }
      set
      {
        _DATA_STATUS_CODE = value;
      }
    }
  }
}
