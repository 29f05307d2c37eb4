/*
 * Validates, defaults, lists, pages through, creates, updates and deletes ECN header rows in table
 * ECNHDTM for screen UID02805A. Initialize copies ZZLiveBlock, Trans and the logon id into the
 * helper objects, so it has to run before any other operation. Each public operation first checks
 * a document right through _DocsPermission. It then builds a criteria or SQL query, narrows it
 * through _DataPermission and runs it on the shared Trans. Problems are added to the entity's
 * Exceptions list instead of being thrown, and AddNew and Update stop as soon as Verify has added
 * any. The query fields and _DataPermission.TABLE_NAME are shared, so each method sets them again
 * before it uses them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Dot.StreamObject;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// ECN header transaction processing class
    /// Class name : UID02805AM
    /// </summary>
    public class UID02805AM : BLogic
	{
		/// <summary>
		/// Tag passed to ZZTrace.Debug so trace lines from this class can be told apart.
		/// </summary>
		private const string ZFILE_NAME = "UID02805AM";
		private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Query builder, result list and condition reused by Verify, Update and Delete; each of
        /// them replaces these fields before use.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
		private List<EntityObject> objEntityContainer;
		private Condition objCondition;

		/// <summary>
		/// Supplies screen default values; it reads them for the UID_CODE set in the constructor.
		/// </summary>
		private ZZDefault objDefault = new ZZDefault();
		private ZZDataPermission _DataPermission = new ZZDataPermission();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		private ZZSetting _Setting = new ZZSetting();
		private XConvert _Convert = new XConvert();

        /// <summary>
        /// 생성자
        /// </summary>
        public UID02805AM()
		{
			// Default calls getDefault after this, so its values are looked up for screen
			// UID02805A.
			objDefault.UID_CODE = "UID02805A";
		}

		public void Initialize()
		{
			objDefault.ZZLiveBlock = ZZLiveBlock;
			objDefault.Trans = Trans;
			objDefault.ZZLOGON_ID = this.ZZLOGON_ID;
			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;
			_DataPermission.ZZLiveBlock = ZZLiveBlock;
			_DataPermission.Trans = Trans;
			// Loads the logon's data rights for ECNHDTM; Verify later points TABLE_NAME at lookup
			// tables, which is why AddNew and Update set it back.
			_DataPermission.TABLE_NAME = "ECNHDTM";
			_DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
			_DataPermission.DataAccessRight();
			_DocsPermission.ZZLiveBlock = ZZLiveBlock;
			_DocsPermission.Trans = Trans;
			_Setting.ZZLOGON_ID = this.ZZLOGON_ID;
			_Setting.Trans = Trans;

		}

		//----------------------------------------------------
		// Verify(_Entity)
		//----------------------------------------------------
		public UID02805AE Verify(UID02805AE _Entity)
		{
			// ECN_NO must not be null here, because Trim is called on it directly.
			_Entity.ECN_NO = _Entity.ECN_NO.Trim();
			// A missing ODTP_CODE or ECN_DATE is recorded as DataMiss but checking goes on, so one
			// call can report several errors at once.
			if (Util.IsNullOrEmpty(_Entity.ODTP_CODE))
			{
				_Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataMiss", ""));
			}
			if (Util.IsNullOrEmpty(_Entity.ECN_DATE))
			{
				_Entity.Exceptions.Add(new LogisticException("ECN_DATE", "DataMiss", ""));
			}

			if (!Util.IsNullOrEmpty(_Entity.ODTP_CODE))
			{
				// The order type must exist in ZUODTPTM under class ECN and within the logon's
				// data rights; a found but unverified row counts as not found.
				objRetrieveEntity = new CriteriaRetrieve(typeof(ZUODTPTMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("ODTP_CLASS_CODE", "ECN");
				objCondition.Equals("ODTP_CODE", _Entity.ODTP_CODE);
				// AccessCondition applies the rules of whatever TABLE_NAME holds, so it is
				// switched to the lookup table first; the value stays changed after Verify
				// returns.
				_DataPermission.TABLE_NAME = "ZUODTPTM";
				_DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				if (objEntityContainer.Count == 0)
				{
					_Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataNotFd",  _Entity.ODTP_CODE));
				}
				else
				{
					ZUODTPTMEntity oRset = (ZUODTPTMEntity)objEntityContainer[0];
					if (oRset.Verified)
					{
						// The stored code replaces the code the caller typed.
						_Entity.ODTP_CODE = oRset.ODTP_CODE;
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataNotFd",  _Entity.ODTP_CODE));
					}
				}
			}

			// COMP_CODE is optional: empty skips the check, while a non-empty code must exist in
			// ZNCOMPTM.
			if (!Util.IsNullOrEmpty(_Entity.COMP_CODE))
			{
				objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCOMPTMEntity));
				objRetrieveEntity.Top = 1;
				objCondition = objRetrieveEntity.NewCondition();
				objCondition.Equals("COMP_CODE", _Entity.COMP_CODE);
				_DataPermission.TABLE_NAME = "ZNCOMPTM";
				_DataPermission.AccessCondition(objCondition);
				objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
				if (objEntityContainer.Count == 0)
				{
					_Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd",  _Entity.COMP_CODE));
				}
				else
				{
					ZNCOMPTMEntity oRset = (ZNCOMPTMEntity)objEntityContainer[0];
					if (oRset.Verified)
					{
						_Entity.COMP_CODE = oRset.COMP_CODE;
					}
					else
					{
						_Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd",  _Entity.COMP_CODE));
					}
				}
			}

			return _Entity;
		}

		/// <summary>
		/// Returns a new list holding the same entity objects in input order; an empty input gives
		/// an empty list.
		/// </summary>
		public List<UID02805AE> Verify(List<UID02805AE> _Entitys)
		{
			List<UID02805AE> xEntitys = new List<UID02805AE>();
			foreach (UID02805AE _Entity in _Entitys)
			{
				xEntitys.Add(Verify(_Entity));
			}
			return xEntitys;
		}

		public UID02805AE Default(UID02805AE _Entity)
		{
			//------------------------------
			// VIEW_INIT
			//------------------------------
			_Entity.ECN_NO  = objDefault.getDefault("ECN_NO", _Entity.ECN_NO);
			// Each field's current value goes into getDefault and its result replaces it, so
			// getDefault decides whether a filled field is kept.
			_Entity.ODTP_XREV  = objDefault.getDefault("ODTP_XREV", _Entity.ODTP_XREV);
			_Entity.ODTP_STATUS  = objDefault.getDefault("ODTP_STATUS", _Entity.ODTP_STATUS);
			_Entity.ODTP_CODE  = objDefault.getDefault("ODTP_CODE", _Entity.ODTP_CODE);
			_Entity.COMP_CODE  = objDefault.getDefault("COMP_CODE", _Entity.COMP_CODE);
			_Entity.ECN_DATE  = objDefault.getDefault("ECN_DATE", _Entity.ECN_DATE);
			_Entity.ECN_ODTP_RMKS  = objDefault.getDefault("ECN_ODTP_RMKS", _Entity.ECN_ODTP_RMKS);
			return _Entity;
		}

		public List<UID02805AE> Default(List<UID02805AE> _Entitys)
		{
			List<UID02805AE> xEntitys = new List<UID02805AE>();
			foreach (UID02805AE _Entity in _Entitys)
			{
				xEntitys.Add(Default(_Entity));
			}
			return xEntitys;
		}

		//----------------------------------------------------
		// Business Logic
		//----------------------------------------------------
		public UID02805AE Search(XEventArgs objEventArgs, UID02805AE _Entity)
		{
			// Listing needs the ACCESS right; without it the entity comes back with only
			// NotAccessRight added.
			if (!_DocsPermission.AccessRight("UID02805A", this.ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02805A", "NotAccessRight", ""));
				return _Entity;
			}

			ZZSQLStatement objZZSQLStatement = new ZZSQLStatement();
			objZZSQLStatement.Trans = Trans;
			objZZSQLStatement.UID_CODE = "UID02805A";
			objZZSQLStatement.ZZLiveBlock = this.ZZLiveBlock;
			// One row past the requested count is read; for example Top 50 gives a limit of 51.
			objZZSQLStatement.Restrict = objEventArgs.Top + 1;
			// Process loads query QID02805A into oZZQLite, which supplies the SQL text and the
			// column mappings used below.
			objZZSQLStatement.Process("QID02805A");
			ZZQLite objZZQLite = objZZSQLStatement.oZZQLite;

			// The pairs T1/V1, T2/V2 and T3/V3 from the event data become extra where clauses;
			// Make has to follow them to build SQLStatement.
			objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
			objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
			objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
			objZZQLite.Make();

			QueryRows objQueryRows = new QueryRows(Trans);
			objQueryRows.CommandText = objZZQLite.SQLStatement;
			objQueryRows.Top = objZZSQLStatement.Restrict;
			objQueryRows.Open();

			Wxf objWxf = new Wxf();
			// Result columns must all be declared, one per attribute mapping, before XDeclareFinal
			// and before any row is added.
			objWxf.XDeclareStart();

			foreach (AttributeMapping objAttributeMapping in objZZQLite.AttributeMappings)
			{
				objWxf.XDeclare(objAttributeMapping);
			}
			objWxf.XDeclareFinal();

			// Currently verifying column spec of primary key column  > ZZCOLUMN.PK_COLUMN_BIT
			ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
			objZZCOLUMN.Trans = Trans;

			string vPK_DATA;
			Object objectColumn;
			Int32 i;
			// Within a row, column i of the result is matched to the i-th attribute mapping, so
			// the two must stay in the same order.
			while (!objQueryRows.EOF)
			{
				vPK_DATA = "";
				objWxf.AddNew();
				i = 0;
				foreach (AttributeMapping objAttributeMapping in objZZQLite.AttributeMappings)
				{
					objectColumn = objQueryRows[i];
					objWxf[objAttributeMapping.Name] = objectColumn;
					// label and primary key
					objZZCOLUMN.getDefault(objAttributeMapping.TableName, objAttributeMapping.ColumnName);
					if (objZZCOLUMN.PK_COLUMN_BIT)
					{
						if (vPK_DATA != "") { vPK_DATA = vPK_DATA + "|"; }
						// Each key column is encoded as Base64 of "name=value", and several are
						// joined by "|"; for example keys COMP_CODE C1 and ECN_NO E001 give
						// base64("COMP_CODE=C1")|base64("ECN_NO=E001").
						vPK_DATA = vPK_DATA + ZZGeneral.Base64Encoder(objAttributeMapping.ColumnName + "=" + objectColumn);
					}
					i++;
				}
				objWxf.PK_DATA = vPK_DATA;
				objWxf.Update();
				objQueryRows.MoveNext();
			}
			objQueryRows.Close();

			_Entity.Wxf = objWxf;
			return _Entity;
		}
		//----------------------------------------------------
		public UID02805AE Retrieves(XEventArgs objEventArgs, UID02805AE _Entity)
		{
			if (!_DocsPermission.AccessRight("UID02805A", this.ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02805A", "NotAccessRight", ""));
				return _Entity;
			}

			// Local builder; the objCondition it creates is still stored in the shared field.
			CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(ECNHDTMEntity));
			objRetrieveEntity.Top = objEventArgs.Top;
			objCondition = objRetrieveEntity.NewCondition();
			// Sort direction comes from setting ZZOrderByAsc, and every navigation case below
			// turns on it.
			Boolean IXLELIN_ASCENDING = _Setting.getBoolean("ZZOrderByAsc", "YES");

			switch (objEventArgs.UDEF_CODE)
			{
				// Only the first returned row is used later, so FIRST sorts in the configured
				// direction and LAST sorts the opposite way to reach the other end.
				case "FIRST":
					objRetrieveEntity.OrderBy("ECN_NO", IXLELIN_ASCENDING);
					break;
				case "LAST":
					objRetrieveEntity.OrderBy("ECN_NO", !IXLELIN_ASCENDING);
					break;
				// NEXT moves strictly past P_DATA when it is set, else past ECN_NO. For example,
				// ascending with ECN_NO E005 and empty P_DATA, the filter is ECN_NO > E005 in
				// ascending order, so the first row is the next key.
				case "NEXT":
					if (_Entity.P_DATA == "")
					{
						if (IXLELIN_ASCENDING) {
							objCondition.GreaterThan("ECN_NO", _Entity.ECN_NO);
						}
						else {
							objCondition.LessThan("ECN_NO", _Entity.ECN_NO);
						}
					}
					else
					{
						if (IXLELIN_ASCENDING) {
							objCondition.GreaterThan("ECN_NO", _Entity.P_DATA);
						}
						else {
							objCondition.LessThan("ECN_NO", _Entity.P_DATA);
						}
					}
					objRetrieveEntity.OrderBy("ECN_NO", IXLELIN_ASCENDING);
					break;
				// PREV always starts from ECN_NO and reverses the order. For example, ascending
				// with E005, the filter is ECN_NO < E005 sorted descending, so E004 comes first.
				case "PREV":
					if (IXLELIN_ASCENDING) {
						objCondition.LessThan("ECN_NO", _Entity.ECN_NO);
					}
					else {
						objCondition.GreaterThan("ECN_NO", _Entity.ECN_NO);
					}
					objRetrieveEntity.OrderBy("ECN_NO", !IXLELIN_ASCENDING);
					break;
				// CANCEL adds no filter and reloads the first row in the configured order.
				case "CANCEL":

					objRetrieveEntity.OrderBy("ECN_NO", IXLELIN_ASCENDING);
					break;
				case "LOOKUP":
					
					// PARAMIN
					// objEventArgs.Data(LOOKUP_TARGET_PROGRAM_ID)UID04200A
					// objEventArgs.Data(LOOKUP_COLUMN_NAME)+BILLING_INVOICE_DATE;+INVOICE_INVOICE_DATE;+BOOKING_DATE;
					// objEventArgs.Data(LOOKUP_DATA)2003/06/05

					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
					ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
					// LOOKUP_COLUMN_NAME holds column names separated by ";", and each name is
					// matched against the same LOOKUP_DATA value.
					String luColumnName = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
					String luData       = objEventArgs.Data["LOOKUP_DATA"];
					luColumnName = luColumnName + ";";
					String[] luColumns = luColumnName.Split(';');
					for (Int32 i = 0; i < luColumns.Length; i++)
					{
						String luColumn    = luColumns[i];
						// When the event data has more than one entry, each column expression goes
						// into its own child condition of objCondition; otherwise it is added to
						// objCondition directly.
						if (objEventArgs.Data.Count > 1)
						{
							Condition condOr = objCondition.NewCondition();
							condOr.Expression(luColumn, luData);
						}
						else {
							objCondition.Expression(luColumn, luData);
						}
					}
					objRetrieveEntity.OrderBy("ECN_NO", IXLELIN_ASCENDING);
					break;
				case "ACTIVETAB":

					// PRIMARY_KEY
					if (_Entity.ECN_NO != "") {
						objCondition.Equals("ECN_NO", _Entity.ECN_NO);
					}
					objRetrieveEntity.OrderBy("ECN_NO", IXLELIN_ASCENDING);
					break;
				default:
					// PRIMARY_KEY
					if (_Entity.ECN_NO != "") {
						objCondition.Equals("ECN_NO", _Entity.ECN_NO);
					}
					objRetrieveEntity.OrderBy("ECN_NO", IXLELIN_ASCENDING);
					break;
			}
			// Data-permission narrowing is added after the case-specific conditions, in every
			// case.
			_DataPermission.AccessCondition(objCondition);
			List<ECNHDTMEntity> objECNHDTMEntityContainer = Trans.RetrieveEntitys<ECNHDTMEntity>(objRetrieveEntity);

			ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objECNHDTMEntityContainer.Count);

			// An empty result gives DataEOF for NEXT, DataBOF for PREV and DataBlank for FIRST or
			// LAST. LOOKUP and ACTIVETAB leave the entity unchanged without an error. For any
			// other code, only CANCEL sets the status to Verified.
			if (objECNHDTMEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
			{
				_Entity.Exceptions.Add(new LogisticException("ECN_NO", "DataEOF", "DataEOF"));
				return _Entity;
			}
			if (objECNHDTMEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
			{
				_Entity.Exceptions.Add(new LogisticException("ECN_NO", "DataBOF", "DataBOF"));
				return _Entity;
			}
			if (objECNHDTMEntityContainer.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
			{
				_Entity.Exceptions.Add(new LogisticException("ECN_NO", "DataBlank", "DataBlank"));
				return _Entity;
			}
			else
			{
				if (objECNHDTMEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
				{
				}
				else
				{
					if (objECNHDTMEntityContainer.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
					{
					}
					else
					{
						// PRIMARY_KEY
						if (objECNHDTMEntityContainer.Count == 0)
						{
							// not found
							if (objEventArgs.UDEF_CODE == "CANCEL") {
								_Entity.DATA_STATUS_CODE = "Verified";
							}
						}
						else
						{
							// found
							ECNHDTMEntity objECNHDTMEntity = objECNHDTMEntityContainer[0];
							ZZTrace.IXLELIN_DEBUG_LOG = true;
							// Only the first row is copied onto the entity; the audit dates are
							// turned into strings through _Convert.
							_Entity.ECN_NO  = objECNHDTMEntity.ECN_NO;
							_Entity.ODTP_XREV  = objECNHDTMEntity.ODTP_XREV;
							_Entity.ODTP_STATUS  = objECNHDTMEntity.ODTP_STATUS;
							_Entity.ODTP_CODE  = objECNHDTMEntity.ODTP_CODE;
							_Entity.COMP_CODE  = objECNHDTMEntity.COMP_CODE;
							_Entity.ECN_DATE  = objECNHDTMEntity.ECN_DATE;
							_Entity.ECN_ODTP_RMKS  = objECNHDTMEntity.ECN_ODTP_RMKS;
							_Entity.UZADD_DATE  = _Convert.ToDateTimeString(objECNHDTMEntity.ZADD_DATE);
							_Entity.UZADD_USER  = objECNHDTMEntity.ZADD_USER;
							_Entity.UZCHG_DATE  = _Convert.ToDateTimeString(objECNHDTMEntity.ZCHG_DATE);
							_Entity.UZCHG_USER  = objECNHDTMEntity.ZCHG_USER;
							_Entity.USECURITY_CODE1  = objECNHDTMEntity.ZSECURITY_CODE1;
							_Entity.USECURITY_CODE2  = objECNHDTMEntity.ZSECURITY_CODE2;
							_Entity.USECURITY_CODE3  = objECNHDTMEntity.ZSECURITY_CODE3;
							_Entity.USECURITY_CODE4  = objECNHDTMEntity.ZSECURITY_CODE4;
							_Entity.USECURITY_CODE5  = objECNHDTMEntity.ZSECURITY_CODE5;
							_Entity.USECURITY_CODE6  = objECNHDTMEntity.ZSECURITY_CODE6;
							_Entity.DATA_STATUS_CODE = "Verified";
						}
					}
				}
			}

			return _Entity;
		}

		//----------------------------------------------------
		public UID02805AE AddNew(UID02805AE _Entity)
		{
			// Creating a header needs the ADDNEW right.
			if (!_DocsPermission.AccessRight("UID02805A", this.ZZLOGON_ID, "ADDNEW"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02805A", "NotAddnewRight", ""));
				return _Entity;
			}

			// ATVT_CODE is set before Verify runs, so Verify sees the entity as an add.
			_Entity.ATVT_CODE = "ADDNEW";
			_Entity = this.Verify(_Entity);
			if (_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}

			ECNHDTMEntity objECNHDTMEntity = new ECNHDTMEntity();
			// Primary Key
			ZZHDKeyLib _ZZHDKeyLib = new ZZHDKeyLib();
			_ZZHDKeyLib.Trans = Trans;
			_ZZHDKeyLib.COMP_CODE = _Entity.COMP_CODE;
			_ZZHDKeyLib.ODTP_CODE = _Entity.ODTP_CODE;
			_ZZHDKeyLib.ODTP_CLASS_CODE = "ECN";
			_ZZHDKeyLib.Process();
			_Entity.ECN_NO  = _ZZHDKeyLib.ORD_NO;

			objECNHDTMEntity.ECN_NO = _Entity.ECN_NO;
			// Loads by the generated key; if that key already names a stored row, DataExist is
			// reported and nothing is saved.
			Trans.RetrieveEntity(objECNHDTMEntity);

			if (objECNHDTMEntity.Verified)
			{
				_Entity.Exceptions.Add(new LogisticException("ECN_NO", "DataExist",  _Entity.ECN_NO));
				return _Entity;
			}

			objECNHDTMEntity.ZADD_DATE = DateTime.Now;
			objECNHDTMEntity.ZADD_USER = this.ZZLOGON_ID;
			// Verify left TABLE_NAME on a lookup table, so it is reset and the rights are reloaded
			// before the security codes are stamped from ECNHDTM's rights.
			_DataPermission.TABLE_NAME = "ECNHDTM";
			_DataPermission.DataAccessRight();
			objECNHDTMEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
			objECNHDTMEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
			objECNHDTMEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
			objECNHDTMEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
			objECNHDTMEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
			objECNHDTMEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
			objECNHDTMEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
			_Entity.UZADD_DATE  = _Convert.ToDateTimeString(objECNHDTMEntity.ZADD_DATE);
			_Entity.UZADD_USER  = objECNHDTMEntity.ZADD_USER;
			// ZCHG fields are not set on a new row, so the UZCHG values echo whatever the new
			// record object holds.
			_Entity.UZCHG_DATE  = _Convert.ToDateTimeString(objECNHDTMEntity.ZCHG_DATE);
			_Entity.UZCHG_USER  = objECNHDTMEntity.ZCHG_USER;
			_Entity.USECURITY_CODE1  = objECNHDTMEntity.ZSECURITY_CODE1;
			_Entity.USECURITY_CODE2  = objECNHDTMEntity.ZSECURITY_CODE2;
			_Entity.USECURITY_CODE3  = objECNHDTMEntity.ZSECURITY_CODE3;
			_Entity.USECURITY_CODE4  = objECNHDTMEntity.ZSECURITY_CODE4;
			_Entity.USECURITY_CODE5  = objECNHDTMEntity.ZSECURITY_CODE5;
			_Entity.USECURITY_CODE6  = objECNHDTMEntity.ZSECURITY_CODE6;
			objECNHDTMEntity.ECN_NO  = _Entity.ECN_NO;
			objECNHDTMEntity.ODTP_XREV  = _Entity.ODTP_XREV;
			objECNHDTMEntity.ODTP_STATUS  = _Entity.ODTP_STATUS;
			objECNHDTMEntity.ODTP_CODE  = _Entity.ODTP_CODE;
			objECNHDTMEntity.COMP_CODE  = _Entity.COMP_CODE;
			objECNHDTMEntity.ECN_DATE  = _Entity.ECN_DATE;
			objECNHDTMEntity.ECN_ODTP_RMKS  = _Entity.ECN_ODTP_RMKS;

			// Status is forced to Draft on both the record and the returned entity, replacing the
			// value copied just above.
			_Entity.ODTP_STATUS = "Draft";
			objECNHDTMEntity.ODTP_STATUS  = _Entity.ODTP_STATUS;


			Trans.SaveChanges(objECNHDTMEntity);
			// Verified is set only after SaveChanges has returned.
			_Entity.DATA_STATUS_CODE = "Verified";

			return _Entity;
		}

		//----------------------------------------------------
		public UID02805AE Update(UID02805AE _Entity)
		{
			// Changing a header needs the UPDATE right.
			if (!_DocsPermission.AccessRight("UID02805A", this.ZZLOGON_ID, "UPDATE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02805A", "NotUpdateRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "UPDATE";
			// A missing ECN_NO is recorded, but Verify still runs so that all errors come back
			// together.
			if (_Entity.ECN_NO == "") {
				_Entity.Exceptions.Add(new LogisticException("ECN_NO", "DataMiss", ""));
			}
			_Entity = Verify(_Entity);
			if (_Entity.Exceptions.Count > 0)
			{
				return _Entity;
			}

			objRetrieveEntity = new CriteriaRetrieve(typeof(ECNHDTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("ECN_NO", _Entity.ECN_NO);
			// UpdateCondition narrows the lookup to rows this logon may change; a row that exists
			// but is outside that scope is reported as DataNotFd.
			// Verify pointed the permission object at the lookup tables; point it back first.
			_DataPermission.TABLE_NAME = "ECNHDTM";
			_DataPermission.UpdateCondition(objCondition);
			// A null result or an unverified row both give DataNotFd with no detail.
			EntityObject objECNHDTMEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
			if (objECNHDTMEntityObject != null)
			{
				ECNHDTMEntity objECNHDTMEntity = (ECNHDTMEntity)objECNHDTMEntityObject;
				if (objECNHDTMEntity.Verified)
				{
					// Only the change stamp is set; ZADD values come from the stored row, so the
					// returned UZADD fields show the original creation. Unlike AddNew, ODTP_STATUS
					// is taken from the caller.
					objECNHDTMEntity.ZCHG_DATE = DateTime.Now;
					objECNHDTMEntity.ZCHG_USER = this.ZZLOGON_ID;

					objECNHDTMEntity.ECN_NO = _Entity.ECN_NO;
					objECNHDTMEntity.ODTP_XREV = _Entity.ODTP_XREV;
					objECNHDTMEntity.ODTP_STATUS = _Entity.ODTP_STATUS;
					objECNHDTMEntity.ODTP_CODE = _Entity.ODTP_CODE;
					objECNHDTMEntity.COMP_CODE = _Entity.COMP_CODE;
					objECNHDTMEntity.ECN_DATE = _Entity.ECN_DATE;
					objECNHDTMEntity.ECN_ODTP_RMKS = _Entity.ECN_ODTP_RMKS;

					Trans.SaveChanges(objECNHDTMEntity);
					_Entity.UZADD_DATE  = _Convert.ToDateTimeString(objECNHDTMEntity.ZADD_DATE);
					_Entity.UZADD_USER  = objECNHDTMEntity.ZADD_USER;
					_Entity.UZCHG_DATE  = _Convert.ToDateTimeString(objECNHDTMEntity.ZCHG_DATE);
					_Entity.UZCHG_USER  = objECNHDTMEntity.ZCHG_USER;
					_Entity.USECURITY_CODE1  = objECNHDTMEntity.ZSECURITY_CODE1;
					_Entity.USECURITY_CODE2  = objECNHDTMEntity.ZSECURITY_CODE2;
					_Entity.USECURITY_CODE3  = objECNHDTMEntity.ZSECURITY_CODE3;
					_Entity.USECURITY_CODE4  = objECNHDTMEntity.ZSECURITY_CODE4;
					_Entity.USECURITY_CODE5  = objECNHDTMEntity.ZSECURITY_CODE5;
					_Entity.USECURITY_CODE6  = objECNHDTMEntity.ZSECURITY_CODE6;

					_Entity.DATA_STATUS_CODE = "Verified";
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("ECN_NO", "DataNotFd",  ""));
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("ECN_NO", "DataNotFd",  ""));
			}

			return _Entity;
		}

		//----------------------------------------------------
		// Delete
		//----------------------------------------------------
		public UID02805AE Delete(UID02805AE _Entity)
		{
			// Deleting needs the DELETE right.
			if (!_DocsPermission.AccessRight("UID02805A", this.ZZLOGON_ID, "DELETE"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02805A", "NotDeleteRight", ""));
				return _Entity;
			}

			_Entity.ATVT_CODE = "DELETE";
			// An empty ECN_NO returns at once, without any lookup.
			if (_Entity.ECN_NO == "")
			{
				_Entity.Exceptions.Add(new LogisticException("ECN_NO", "DataMiss", ""));
				return _Entity;
			}

			objRetrieveEntity = new CriteriaRetrieve(typeof(ECNHDTMEntity));
			objCondition = objRetrieveEntity.NewCondition();
			objCondition.Equals("ECN_NO", _Entity.ECN_NO);
			// DeleteCondition narrows the header lookup, so a header outside the logon's delete
			// scope is reported as DataNotFd.
			_DataPermission.DeleteCondition(objCondition);
			EntityObject objECNHDTMEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
			if (objECNHDTMEntityObject != null)
			{
				if (objECNHDTMEntityObject.Verified)
				{
					// The header is deleted first. The ECNDTLM detail rows with the same ECN_NO
					// are then read without a permission condition and deleted one by one.
					Trans.DeleteEntity(objECNHDTMEntityObject);
					CriteriaRetrieve objRetrieveEntity2 = new CriteriaRetrieve(typeof(ECNDTLMEntity));
					objCondition = objRetrieveEntity2.NewCondition();
					objCondition.Equals("ECN_NO", _Entity.ECN_NO);
					List<EntityObject> objEntityObjectContainer = Trans.RetrieveEntitys(objRetrieveEntity2);
					for (Int32 i = 0 ; i < objEntityObjectContainer.Count ; i++)
					{
						Trans.DeleteEntity(objEntityObjectContainer[i]);
					}
				}
				else
				{
					_Entity.Exceptions.Add(new LogisticException("ECN_NO", "DataNotFd",  ""));
					return _Entity;
				}
			}
			else
			{
				_Entity.Exceptions.Add(new LogisticException("ECN_NO", "DataNotFd",  ""));
			}

			return _Entity;
		}

		//----------------------------------------------------
		// User Define
		//----------------------------------------------------
		public UID02805AE UserDefine(XEventArgs cMethod, UID02805AE _Entity)
		{
			// Returns the entity unchanged whatever cMethod holds.
			return _Entity;
		}

	}
}
