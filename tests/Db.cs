using System;
using System.Collections.Generic;
using System.IO;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.Tests
{
	/// <summary>
	/// Each test starts on the seed rows alone and writes its own.
	/// </summary>
	public class DbTest
	{
		public DbTest()
		{
			Exec("TRUNCATE ECNHDTM, ECNDTLM, ZUODTPTM, ZNCOMPTM, ZZLIVEBLOCK, ZZDOCSRIGHT, ZZDATAAUTH, ZZSETTING, ZZDEFAULT, ZZCAPTION, ZZUSQL, ZZHDKEY, ZZBTNS, ZZTAB, ZZCDF, ZZDEPEND");
			Exec(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.sql")));
		}

		public static List<object[]> Rows(string sql, params object[] values)
		{
			return new StreamContext(ZZGeneral.DbName()).Query(sql, values);
		}

		public static void Exec(string sql, params object[] values)
		{
			Rows(sql, values);
		}

		public static void Ecn(string ECN_NO, string remarks = "", string code1 = "PLANT1", int right = 50)
		{
			Exec("INSERT INTO ECNHDTM (ECN_NO, ODTP_CODE, COMP_CODE, ECN_DATE, ECN_ODTP_RMKS, ZSECURITY_CODE1, ZSECURITY_RIGHT) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", ECN_NO, "ECN", "C01", new DateTime(2026, 12, 1), remarks, code1, right);
		}

		/// <summary>
		/// A logon GUEST, with a live block of its own, holding only the given rights.
		/// </summary>
		public static void Guest(params string[] rights)
		{
			Exec("INSERT INTO ZZLIVEBLOCK VALUES (@p0, @p1, @p2)", "LIVE-GUEST", "GUEST", "EN");
			foreach (string right in rights)
			{
				Exec("INSERT INTO ZZDOCSRIGHT VALUES (@p0, @p1, @p2)", "UID02805A", "GUEST", right);
			}
		}

		/// <summary>
		/// The exceptions as "Name Logistic", comma-separated.
		/// </summary>
		public static string Codes(UID02805AE entity)
		{
			return string.Join(",", entity.Exceptions.ConvertAll(e => e.Name + " " + e.Logistic));
		}

		/// <summary>
		/// The business logic joined as the page joins it, on a transaction of its own.
		/// </summary>
		public static UID02805AM Model(string logon = "DEMO")
		{
			UID02805AM model = new UID02805AM();
			model.Trans = new StreamContext(ZZGeneral.DbName());
			model.ZZLiveBlock = "LIVE-" + logon;
			model.ZZLOGON_ID = logon;
			model.Initialize();
			return model;
		}
	}
}
