/*
 * Handles the request events of the UID02805A screen by moving the ECNHDTM entity between the
 * UID02805AV view and the UID02805AM model. OnInit loads the view from the HTTP context and copies
 * its database name, event arguments and status into the base action. Process then opens a
 * writable StreamContext, hands it to the model and runs base.Process, and Render writes the view
 * out. The event handlers call the model and put its result, or a fresh retrieve, into the view on
 * success, always handing over its exception list; Default, Update, AddNew and Delete also commit
 * first.
 */
using System;
using Dot.StreamObject;
using System.Data.Common;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
using System.Linq;
using System.Web;
using System.Web.UI;


namespace Ixlelin.UserPanel {
	public class UID02805AUI : BaseAction
	{
		private const string ZFILE_NAME = "UID02805AC";
		private const string IXLELIN_EDITION = "MIN";
		private XEventArgs _XEventArgs = new XEventArgs();
		private UID02805AM _UID02805AM = new UID02805AM();
		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();
		private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		private ZZCaptions _Captions = new ZZCaptions();
		private UID02805AV _UID02805AV = new UID02805AV();
		public UID02805AUI () 
		{
		}
		
		public override void OnRetrieve(string cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			UID02805AE	oUID02805AE1 = _UID02805AV.Entity;
			// Three cases decide the lookup column: a named column from ZZWebOption, the
			// any-column marker, or an empty option that falls back to ECN_NO. In each case the
			// lookup text and option are saved in the UID02805A panel so ACTIVETAB can restore
			// them.
			if(cDefined_Code == "LOOKUP")
			{
				if(_UID02805AV.ZZWebOption != "")
				{
					if(_UID02805AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
					{
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02805AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02805AV.ZZWebOption;
						_UID02805AV.ZZPanels["UID02805A", "lookup"] = _UID02805AV.ZZLookup;		
						_UID02805AV.ZZPanels["UID02805A", "column"] = _UID02805AV.ZZWebOption;
					}
					else
					{
					
						// The marker expands to a semicolon-separated list that starts with a
						// separator, giving
						// ";ECNHDTM.ECN_NO;ECNHDTM.ODTP_STATUS;ECNHDTM.ODTP_CODE;ECNHDTM.COMP_CODE;ECNHDTM.ECN_ODTP_RMKS".
						// ECN_DATE and ODTP_XREV are left out.
						string lsLookup_Column_Name = "";
					lsLookup_Column_Name = lsLookup_Column_Name + ";ECNHDTM.ECN_NO";
					lsLookup_Column_Name = lsLookup_Column_Name + ";ECNHDTM.ODTP_STATUS";
					lsLookup_Column_Name = lsLookup_Column_Name + ";ECNHDTM.ODTP_CODE";
					lsLookup_Column_Name = lsLookup_Column_Name + ";ECNHDTM.COMP_CODE";
					lsLookup_Column_Name = lsLookup_Column_Name + ";ECNHDTM.ECN_ODTP_RMKS";
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02805AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = lsLookup_Column_Name;
						_UID02805AV.ZZPanels["UID02805A", "lookup"] = _UID02805AV.ZZLookup;		
						// The panel keeps the marker rather than the expanded list. A later
						// ACTIVETAB therefore puts the marker back into ZZWebOption, and the next
						// LOOKUP expands it again.
						_UID02805AV.ZZPanels["UID02805A", "column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else
				{
					// default lookup_column_name
					_XEventArgs.Data["LOOKUP_DATA"] = _UID02805AV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "ECN_NO";
					_UID02805AV.ZZPanels["UID02805A", "lookup"] = _UID02805AV.ZZLookup;		
					_UID02805AV.ZZPanels["UID02805A", "column"] = _UID02805AV.ZZWebOption;
				}
			}
			else if(cDefined_Code == "PICKUP")
			{
				// ZZEventOpts holds '|'-separated name=value pairs, read with Base64 decoding.
				// Only the ECN_NO key is taken, as the key for the retrieve.
				Spliter oSpliter = new Spliter(_UID02805AV.ZZEventOpts);
				oSpliter.Separator = '|';
				oSpliter.Separatorb = '=';
				oSpliter.DecodeBase64 = true;
				oSpliter.Split();
				oUID02805AE1.ECN_NO = oSpliter["ECN_NO"];
			}
			else if(cDefined_Code == "ACTIVETAB")
			{
				// Restores the state the LOOKUP branch saved in the UID02805A panel, plus the
				// stage, the view status and the XECN_NO key.
				_UID02805AV.ZZLookup = _UID02805AV.ZZPanels["UID02805A", "lookup"];
				_UID02805AV.ZZWebOption = _UID02805AV.ZZPanels["UID02805A", "column"];
				_UID02805AV.ZZEventStage = _UID02805AV.ZZPanels["UID02805A", "stage"];
				oWebWxfPanel.VIEW_STATUS = _UID02805AV.ZZPanels.getVContexts("UID02805A", "view_status");
				oUID02805AE1.ECN_NO = _UID02805AV.ZZPanels["UID02805A", "XECN_NO"];
			}

			
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
			// Any other code, such as the "NEXT" sent by OnDelete, skips the branches above and
			// retrieves with the entity as the view holds it. No commit follows a retrieve.
			UID02805AE	oUID02805AE = _UID02805AM.Retrieves(_XEventArgs, oUID02805AE1);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID02805AE.DATA_STATUS_CODE);
			foreach(LogisticException oLogisticException in oUID02805AE.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oLogisticException.Name + " - " + oLogisticException.Logistic + " - " + oLogisticException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oUID02805AE.Exceptions.Count);
			ZZTrace.Debug(ZFILE_NAME, oUID02805AE.ECN_NO);
			// Whether the code is LOOKUP or not, the view's entity and status are replaced only
			// when the model reports "Verified". Otherwise the view keeps its entity and shows
			// just the exceptions.
			if(cDefined_Code == "LOOKUP")
			{
				if(oUID02805AE.DATA_STATUS_CODE == "Verified")
				{
					_UID02805AV.Entity = oUID02805AE;
					_UID02805AV.ZZVIEW_STATUS_CODE = _UID02805AV.ZZEventStatus;
					_UID02805AV.ZZVIEW_STAGEU_CODE = _UID02805AV.ZZEventStage;
				}
			}
			else
			{
				if(oUID02805AE.DATA_STATUS_CODE == "Verified")
				{
					_UID02805AV.Entity = oUID02805AE;
					_UID02805AV.ZZVIEW_STATUS_CODE = _UID02805AV.ZZEventStatus;
					_UID02805AV.ZZVIEW_STAGEU_CODE = _UID02805AV.ZZEventStage;
				}
			}
			
			// for error handling
			_UID02805AV.Exceptions = oUID02805AE.Exceptions;
		}

		public override void OnDefault()
		{
			UID02805AE	oUID02805AE = _UID02805AM.Default(_UID02805AV.Entity);
			if(oUID02805AE.Exceptions.Count==0)
			{
				// Commit comes before the view is updated. If it throws, Process records the
				// failure and rolls back while the view still holds its old entity.
				base.Trans.Commit();
				_UID02805AV.Entity = oUID02805AE;
				_UID02805AV.ZZVIEW_STATUS_CODE = _UID02805AV.ZZEventStatus;
				_UID02805AV.ZZVIEW_STAGEU_CODE = _UID02805AV.ZZEventStage;
			}
			
			// for error handling
			_UID02805AV.Exceptions = oUID02805AE.Exceptions;
		}

		public override void OnUpdate()
		{
			UID02805AE	oUID02805AE = _UID02805AM.Update(_UID02805AV.Entity);
			
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID02805AE.DATA_STATUS_CODE);
			foreach(LogisticException oLogisticException in oUID02805AE.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oLogisticException.Name + " - " + oLogisticException.Logistic + " - " + oLogisticException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oUID02805AE.Exceptions.Count);
			
			if(oUID02805AE.Exceptions.Count==0)
			{
				base.Trans.Commit();
				_UID02805AV.Entity = oUID02805AE;
				_UID02805AV.ZZVIEW_STATUS_CODE = _UID02805AV.ZZEventStatus;
				_UID02805AV.ZZVIEW_STAGEU_CODE = _UID02805AV.ZZEventStage;
			}
			
			// for error handling
			_UID02805AV.Exceptions = oUID02805AE.Exceptions;
		}

		public override void OnAddNew()
		{
			UID02805AE	oUID02805AE = _UID02805AM.AddNew(_UID02805AV.Entity);
			
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oUID02805AE.DATA_STATUS_CODE);
			foreach(LogisticException oLogisticException in oUID02805AE.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + oLogisticException.Name + " - " + oLogisticException.Logistic + " - " + oLogisticException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oUID02805AE.Exceptions.Count);
			
			if(oUID02805AE.Exceptions.Count==0)
			{
				base.Trans.Commit();
				_UID02805AV.Entity = oUID02805AE;
				_UID02805AV.ZZVIEW_STATUS_CODE = _UID02805AV.ZZEventStatus;
				_UID02805AV.ZZVIEW_STAGEU_CODE = _UID02805AV.ZZEventStage;
			}
			
			// for error handling
			_UID02805AV.Exceptions = oUID02805AE.Exceptions;
		}

		public override void OnDelete()
		{
			UID02805AE	oUID02805AE = _UID02805AM.Delete(_UID02805AV.Entity);
			if(oUID02805AE.Exceptions.Count == 0)
			{
				base.Trans.Commit();
				// Refreshes the view through OnRetrieve with code "NEXT". The delete's exception
				// list, assigned below, then replaces the list OnRetrieve stored.
				OnRetrieve("NEXT");
				_UID02805AV.ZZVIEW_STATUS_CODE = _UID02805AV.ZZEventStatus;
				_UID02805AV.ZZVIEW_STAGEU_CODE = _UID02805AV.ZZEventStage;
			}
			
			// for error handling
			_UID02805AV.Exceptions = oUID02805AE.Exceptions;
		}
		
		public override void OnUserDef(string cAction_Code, string cDefined_Code)
		{
			// Unlike the write handlers, this one does not call Commit. STATUS_CODE gives the
			// model the view's current status, and Sender names this screen.
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02805AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02805A";
			UID02805AE	oUID02805AE = _UID02805AM.UserDefine(_XEventArgs, _UID02805AV.Entity);
			
			if(oUID02805AE.Exceptions.Count==0)
			{
				_UID02805AV.Entity = oUID02805AE;
				_UID02805AV.ZZVIEW_STATUS_CODE = _UID02805AV.ZZEventStatus;
				_UID02805AV.ZZVIEW_STAGEU_CODE = _UID02805AV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			
			// for error handling
			_UID02805AV.Exceptions = oUID02805AE.Exceptions;
		}

		public override void Process()
		{
			try
			{
				// A new writable transaction is opened for each request. It must reach the model
				// before Initialize and base.Process run, since the handlers commit through this
				// same base.Trans.
				base.Trans = new StreamContext(base.DbName);
				base.Trans.Writeable = true;
				_UID02805AM.Trans = base.Trans;
				_UID02805AM.ZZLiveBlock = _UID02805AV.ZZLiveBlock;
				_UID02805AM.Initialize();
				base.Process();
				ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch(LogisticException	oLogisticException)
			{
				_UID02805AV.Exceptions.Add(oLogisticException);
				ZZTrace.Error(ZFILE_NAME, oLogisticException);
				try
				{
					base.Trans.RollBack();
				}
				catch(Exception	oexception)
				{
					ZZTrace.Error(ZFILE_NAME, oexception);
				}
			}
			catch(Exception	oException)
			{
				// Other exceptions are wrapped in a LogisticException named for the screen, so the
				// view shows them the same way as the model's errors. A failed rollback here is
				// ignored without tracing.
				_UID02805AV.Exceptions.Add(new LogisticException("UID02805A", oException.Message, ""));
				ZZTrace.Error(ZFILE_NAME, oException);
				try
				{
					base.Trans.RollBack();					
				}
				catch(Exception)
				{
				}
			}
			finally 
			{
				// Runs on every path. If the StreamContext constructor itself throws, base.Trans
				// was not assigned for this request.
				if(base.Trans != null)
				{
					base.Trans.Close();
				}
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}
		
		public override void OnInit(HttpContext objHttpContext)
		{
			// The view must read the HTTP context first, because the database name, event
			// arguments, status and logon id copied below all come from it. setValue runs last,
			// after those copies.
			_UID02805AV.OnInit(objHttpContext);
			base.DbName			= _UID02805AV.DbName;
			base.ZZEventArgs	= _UID02805AV.ZZEventArgs;
			base.ZZVIEW_STATUS_CODE	= _UID02805AV.ZZVIEW_STATUS_CODE;
			
			_UID02805AM.ZZLOGON_ID = _UID02805AV.ZZLOGON_ID;
			_UID02805AV.setValue();
		}
		
		public override void Render(HtmlTextWriter objTextWriter)
		{
			// getValue runs before rendering, pairing with the setValue call made in OnInit.
			_UID02805AV.getValue();
			_UID02805AV.Render(objTextWriter);
		}
	}
}
