/*
 * Tests UID02805AM against the database: retrieval modes and lookup, add, update and delete,
 * defaults, verification, search and access rights. Each class derives from DbTest, so each test
 * starts from truncated tables reloaded from seed.sql and writes its own rows with Ecn and Guest.
 * Results are checked through the exception codes that Codes joins and by reading tables back with
 * Rows. Rows of PLANT2, or with a ZSECURITY_RIGHT of 60, show that the DEMO logon neither finds
 * nor changes them.
 */
using System;
using System.Collections.Generic;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace Ixlelin.Tests
{
	public class RetrievesTests : DbTest
	{
		/// <summary>
		/// Uses a fresh model per call, with the mode in UDEF_CODE and the starting record in
		/// ECN_NO and P_DATA.
		/// </summary>
		private static UID02805AE Retrieve(string mode, string ECN_NO = "", string P_DATA = "")
		{
			XEventArgs args = new XEventArgs();
			args.UDEF_CODE = mode;
			return Model().Retrieves(args, new UID02805AE { ECN_NO = ECN_NO, P_DATA = P_DATA });
		}

		/// <summary>
		/// NEXT from T001 with P_DATA T002 ends on T003, so the step starts from P_DATA. CANCEL
		/// goes back to the first record, and "" and ACTIVETAB reread the given one. With "NO",
		/// every direction is reversed.
		/// </summary>
		[Theory]
		[InlineData("YES", "FIRST", "", "", "T001")]
		[InlineData("YES", "LAST", "", "", "T003")]
		[InlineData("YES", "NEXT", "T001", "", "T002")]
		[InlineData("YES", "NEXT", "T001", "T002", "T003")]
		[InlineData("YES", "PREV", "T003", "", "T002")]
		[InlineData("YES", "CANCEL", "T003", "", "T001")]
		[InlineData("YES", "", "T002", "", "T002")]
		[InlineData("YES", "ACTIVETAB", "T002", "", "T002")]
		[InlineData("NO", "FIRST", "", "", "T003")]
		[InlineData("NO", "LAST", "", "", "T001")]
		[InlineData("NO", "NEXT", "T002", "", "T001")]
		[InlineData("NO", "PREV", "T002", "", "T003")]
		public void EachModeFindsItsRecordAmongTheVisibleOnes(string ascending, string mode, string ECN_NO, string P_DATA, string found)
		{
			// Writes a shared ZZOrderByAsc row holding the opposite value and a DEMO row holding
			// `ascending`, so the expected order shows the logon's own setting wins.
			Exec("INSERT INTO ZZSETTING VALUES (@p0, @p1, @p2), (@p0, @p3, @p4)", "ZZOrderByAsc", "", ascending == "YES" ? "NO" : "YES", "DEMO", ascending);
			// T000 and T004 would be first and last if DEMO could see them; expecting T001 and
			// T003 shows that PLANT2 rows are skipped.
			Ecn("T000", "", "PLANT2");
			Ecn("T001");
			Ecn("T002");
			Ecn("T003");
			Ecn("T004", "", "PLANT2");
			UID02805AE entity = Retrieve(mode, ECN_NO, P_DATA);
			Assert.Equal("", Codes(entity));
			Assert.Equal("Verified", entity.DATA_STATUS_CODE);
			Assert.Equal(found, entity.ECN_NO);
			Assert.Equal(new DateTime(2026, 12, 1), entity.ECN_DATE);
			Assert.Equal("PLANT1", entity.USECURITY_CODE1);
		}

		[Fact]
		public void NothingFoundGivesTheCodeOfTheMode()
		{
			Ecn("T001");
			// Stepping past the last record gives DataEOF, and past the first gives DataBOF.
			Assert.Equal("ECN_NO DataEOF", Codes(Retrieve("NEXT", "T001")));
			Assert.Equal("ECN_NO DataBOF", Codes(Retrieve("PREV", "T001")));
			Exec("DELETE FROM ECNHDTM");
			// On an empty table, FIRST and LAST both report DataBlank.
			Assert.Equal("ECN_NO DataBlank", Codes(Retrieve("FIRST")));
			Assert.Equal("ECN_NO DataBlank", Codes(Retrieve("LAST")));
			// ACTIVETAB on a missing record gives no code but leaves the entity Unproven instead
			// of Verified.
			UID02805AE entity = Retrieve("ACTIVETAB", "T001");
			Assert.Equal("", Codes(entity));
			Assert.Equal("Unproven", entity.DATA_STATUS_CODE);
		}

		/// <summary>
		/// Matching ignores case and takes part of a value, so "003" finds T003. A lookup that
		/// finds nothing leaves ECN_NO blank and raises no code.
		/// </summary>
		[Theory]
		[InlineData(";ECNHDTM.ECN_NO;ECNHDTM.ECN_ODTP_RMKS;", "PUMP", "T002")]
		[InlineData(";ECNHDTM.ECN_NO;ECNHDTM.ECN_ODTP_RMKS;", "t003", "T003")]
		[InlineData("ECN_NO", "003", "T003")]
		[InlineData("ECN_NO", "pump", "")]
		public void LookupFindsTheFirstMatchOfAnyColumn(string columns, string data, string found)
		{
			// T000 also holds "pump" but is a PLANT2 row, so the first visible match is T002.
			Ecn("T000", "pump", "PLANT2");
			Ecn("T001", "valve");
			Ecn("T002", "pump");
			Ecn("T003", "pump");
			XEventArgs args = new XEventArgs();
			args.UDEF_CODE = "LOOKUP";
			args.Data["LOOKUP_COLUMN_NAME"] = columns;
			args.Data["LOOKUP_DATA"] = data;
			UID02805AE entity = Model().Retrieves(args, new UID02805AE());
			Assert.Equal("", Codes(entity));
			Assert.Equal(found, entity.ECN_NO);
		}
	}

	public class AddNewTests : DbTest
	{
		/// <summary>
		/// A day of 0 leaves ECN_DATE at DateTime.MinValue, which Util treats as empty. ODTP_STATUS
		/// "Open" is set so the test can see AddNew replace it.
		/// </summary>
		private static UID02805AE Entity(string ODTP_CODE = "ECN", string COMP_CODE = "C01", int day = 1)
		{
			UID02805AE entity = new UID02805AE { ODTP_CODE = ODTP_CODE, COMP_CODE = COMP_CODE, ODTP_STATUS = "Open", ECN_ODTP_RMKS = "new" };
			if (day > 0)
			{
				entity.ECN_DATE = new DateTime(2026, 12, day);
			}
			return entity;
		}

		[Fact]
		public void AddNewStoresADraftUnderTheNextNumber()
		{
			UID02805AM model = Model();
			// Two adds on one model take consecutive numbers.
			UID02805AE first = model.AddNew(Entity());
			UID02805AE second = model.AddNew(Entity());
			Assert.Equal("", Codes(first));
			Assert.Equal("ECN000000001", first.ECN_NO);
			Assert.Equal("ECN000000002", second.ECN_NO);
			Assert.Equal("Draft", first.ODTP_STATUS);
			Assert.Equal("DEMO", first.UZADD_USER);
			Assert.Equal("PLANT1", first.USECURITY_CODE1);
			// The stored row carries the Draft status, the adding logon and security values of
			// PLANT1 and 50.
			Assert.Equal(new object[] { "Draft", "new", "DEMO", "PLANT1", 50 }, Rows("SELECT ODTP_STATUS, ECN_ODTP_RMKS, ZADD_USER, ZSECURITY_CODE1, ZSECURITY_RIGHT FROM ECNHDTM WHERE ECN_NO = @p0", "ECN000000001")[0]);
		}

		[Theory]
		[InlineData("", "C01", 1, "ODTP_CODE DataMiss")]
		[InlineData("ECN", "C01", 0, "ECN_DATE DataMiss")]
		[InlineData("PO", "C01", 1, "ODTP_CODE DataNotFd")]
		[InlineData("ECN", "C99", 1, "COMP_CODE DataNotFd")]
		public void AddNewStoresNothingThatVerifyRefuses(string ODTP_CODE, string COMP_CODE, int day, string codes)
		{
			Assert.Equal(codes, Codes(Model().AddNew(Entity(ODTP_CODE, COMP_CODE, day))));
			// A refused add leaves the table empty.
			Assert.Empty(Rows("SELECT ECN_NO FROM ECNHDTM"));
		}

		[Fact]
		public void AddNewRefusesATakenNumberAndALogonWithoutTheRight()
		{
			// Taking ECN000000001 first makes the next number collide.
			Ecn("ECN000000001", "kept");
			Assert.Equal("ECN_NO DataExist", Codes(Model().AddNew(Entity())));
			// GUEST holds only ACCESS, so adding is refused, and the remark read back shows the
			// stored row is unchanged.
			Guest("ACCESS");
			Assert.Equal("UID02805A NotAddnewRight", Codes(Model("GUEST").AddNew(Entity())));
			Assert.Equal("kept", Rows("SELECT ECN_ODTP_RMKS FROM ECNHDTM")[0][0]);
		}
	}

	public class UpdateDeleteTests : DbTest
	{
		[Fact]
		public void UpdateStoresTheChangesAndTheChangeStamp()
		{
			Ecn("T001", "old");
			// Update runs on a separate model from the one that read the record.
			UID02805AE entity = Model().Retrieves(new XEventArgs(), new UID02805AE { ECN_NO = "T001" });
			entity.ECN_ODTP_RMKS = "changed";
			entity = Model().Update(entity);
			Assert.Equal("", Codes(entity));
			Assert.Equal("DEMO", entity.UZCHG_USER);
			Assert.NotEqual("", entity.UZCHG_DATE);
			Assert.Equal(new object[] { "changed", "DEMO" }, Rows("SELECT ECN_ODTP_RMKS, ZCHG_USER FROM ECNHDTM")[0]);
		}

		[Theory]
		[InlineData("DEMO", "", "PLANT1", 50, "ECN_NO DataMiss")]
		[InlineData("DEMO", "T001", "PLANT2", 50, "ECN_NO DataNotFd")]
		[InlineData("DEMO", "T001", "PLANT1", 60, "ECN_NO DataNotFd")]
		[InlineData("GUEST", "T001", "PLANT1", 50, "UID02805A NotUpdateRight")]
		public void UpdateChangesNothingOutsideTheLogonsRows(string logon, string ECN_NO, string code1, int right, string codes)
		{
			// Guest runs in every case so the GUEST logon exists when its row is used.
			Guest("ACCESS");
			Ecn("T001", "old", code1, right);
			UID02805AE entity = new UID02805AE { ECN_NO = ECN_NO, ODTP_CODE = "ECN", COMP_CODE = "C01", ECN_DATE = new DateTime(2026, 12, 2), ECN_ODTP_RMKS = "changed" };
			// A blank key gives DataMiss. Rows of another plant or another right read as
			// DataNotFd, and GUEST lacks the update right.
			Assert.Equal(codes, Codes(Model(logon).Update(entity)));
			// Each refusal leaves the remark as "old".
			Assert.Equal("old", Rows("SELECT ECN_ODTP_RMKS FROM ECNHDTM")[0][0]);
		}

		[Fact]
		public void DeleteRemovesTheHeaderAndItsLines()
		{
			Ecn("T001");
			Ecn("T002");
			Exec("INSERT INTO ECNDTLM (ECN_NO, LINE_NO) VALUES (@p0, 1), (@p0, 2), (@p1, 1)", "T001", "T002");
			Assert.Equal("", Codes(Model().Delete(new UID02805AE { ECN_NO = "T001" })));
			Assert.Equal("T002", Rows("SELECT ECN_NO FROM ECNHDTM")[0][0]);
			Assert.Equal("T002", Rows("SELECT ECN_NO FROM ECNDTLM")[0][0]);
			Assert.Single(Rows("SELECT ECN_NO FROM ECNDTLM"));
		}

		[Theory]
		[InlineData("DEMO", "", "PLANT1", 50, "ECN_NO DataMiss")]
		[InlineData("DEMO", "T009", "PLANT1", 50, "ECN_NO DataNotFd")]
		[InlineData("DEMO", "T001", "PLANT1", 60, "ECN_NO DataNotFd")]
		[InlineData("GUEST", "T001", "PLANT1", 50, "UID02805A NotDeleteRight")]
		public void DeleteRemovesNothingOutsideTheLogonsRows(string logon, string ECN_NO, string code1, int right, string codes)
		{
			Guest("ACCESS");
			Ecn("T001", "", code1, right);
			// The same refusals as for Update, each leaving the one header row in place.
			Assert.Equal(codes, Codes(Model(logon).Delete(new UID02805AE { ECN_NO = ECN_NO })));
			Assert.Single(Rows("SELECT ECN_NO FROM ECNHDTM"));
		}
	}

	public class ModelTests : DbTest
	{
		[Fact]
		public void DefaultTakesTheScreensDefaultsAndKeepsTheRest()
		{
			// Changes the defaults for ECN_DATE and ODTP_XREV and drops the default for
			// ECN_ODTP_RMKS.
			Exec("UPDATE ZZDEFAULT SET DEFAULT_VALUE = @p0 WHERE COLUMN_NAME = @p1", "2026/12/24", "ECN_DATE");
			Exec("UPDATE ZZDEFAULT SET DEFAULT_VALUE = @p0 WHERE COLUMN_NAME = @p1", "3", "ODTP_XREV");
			Exec("DELETE FROM ZZDEFAULT WHERE COLUMN_NAME = @p0", "ECN_ODTP_RMKS");
			UID02805AE shown = new UID02805AE { ECN_NO = "T001", ODTP_CODE = "PO", ECN_ODTP_RMKS = "kept" };
			UID02805AE entity = Model().Default(new List<UID02805AE> { shown })[0];
			// Columns with a default take it, so ODTP_CODE "PO" becomes "ECN". ECN_NO comes back
			// blank, and the remark, which no longer has a default, keeps "kept".
			Assert.Equal(new object[] { "", 3, "ECN", "C01", new DateTime(2026, 12, 24), "kept" }, new object[] { entity.ECN_NO, entity.ODTP_XREV, entity.ODTP_CODE, entity.COMP_CODE, entity.ECN_DATE, entity.ECN_ODTP_RMKS });
		}

		[Fact]
		public void VerifyChecksEachEntityOfAList()
		{
			// The first entity's key is trimmed of spaces and passes. The second one's ODTP_CODE
			// "PO" is not found.
			List<UID02805AE> entitys = Model().Verify(new List<UID02805AE>
			{
				new UID02805AE { ECN_NO = " T001 ", ODTP_CODE = "ECN", ECN_DATE = DateTime.Today },
				new UID02805AE { ODTP_CODE = "PO", COMP_CODE = "C01", ECN_DATE = DateTime.Today }
			});
			Assert.Equal("T001", entitys[0].ECN_NO);
			Assert.Equal("", Codes(entitys[0]));
			Assert.Equal("ODTP_CODE DataNotFd", Codes(entitys[1]));
		}

		[Fact]
		public void SearchListsTopMatchingRowsAndOneMoreWithTheirKeys()
		{
			// Twelve records, T001 to T012, all "pump" except T006.
			for (int i = 1; i <= 12; i++)
			{
				Ecn("T0" + i.ToString("00"), i == 6 ? "valve" : "pump");
			}
			XEventArgs args = new XEventArgs { Top = 10 };
			args.Data["T1"] = "ECNHDTM.ECN_ODTP_RMKS";
			args.Data["V1"] = "PUMP";
			Wxf wxf = Model().Search(args, new UID02805AE()).Wxf;
			// T1 and V1 filter the remarks on PUMP. With Top 10, eleven rows come back: the top
			// ten and one more.
			Assert.Equal(11, wxf.Rows.Count);
			Assert.DoesNotContain(wxf.Rows, row => row["ECNHDTM.ECN_NO"] == "T006");
			// The only key column is ECN_NO, so PK_DATA is a single Base64 pair that Spliter turns
			// back into T001.
			Assert.Equal(ZZGeneral.Base64Encoder("ECN_NO=T001"), wxf.Rows[0]["PK_DATA"]);
			Spliter spliter = new Spliter(wxf.Rows[0]["PK_DATA"]);
			spliter.DecodeBase64 = true;
			spliter.Split();
			Assert.Equal("T001", spliter["ECN_NO"]);
			// T3 and V3 add a filter on ECN_NO that applies together with the remark filter,
			// leaving T010, T011 and T012.
			args.Data["T3"] = "ECNHDTM.ECN_NO";
			args.Data["V3"] = "T01";
			Assert.Equal(3, Model().Search(args, new UID02805AE()).Wxf.Rows.Count);
		}

		[Fact]
		public void UserDefineGivesTheEntityBack()
		{
			UID02805AE entity = new UID02805AE();
			// UserDefine returns the very instance it was given.
			Assert.Same(entity, Model().UserDefine(new XEventArgs(), entity));
		}

		[Fact]
		public void WithoutAccessNothingIsRead()
		{
			// GUEST has no rights at all, so a retrieve reads nothing and a search declares no
			// columns.
			Guest();
			Ecn("T001");
			UID02805AE entity = Model("GUEST").Retrieves(new XEventArgs(), new UID02805AE());
			Assert.Equal("UID02805A NotAccessRight", Codes(entity));
			Assert.Equal("", entity.ECN_NO);
			entity = Model("GUEST").Search(new XEventArgs { Top = 20 }, new UID02805AE());
			Assert.Equal("UID02805A NotAccessRight", Codes(entity));
			Assert.Empty(entity.Wxf.Columns);
		}
	}
}
