using System.Collections.Generic;
using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// Loads a query of ZZUSQL into oZZQLite.
	/// </summary>
	public class ZZSQLStatement : BLogic
	{
		public string UID_CODE = "";
		public int Restrict = 0;
		public ZZQLite oZZQLite;

		public void Process(string usql)
		{
			oZZQLite = new ZZQLite();
			oZZQLite.Trans = Trans;
			oZZQLite.Restrict = Restrict;
			foreach (object[] row in Trans.Query("SELECT SQL_TEXT, ORDER_BY FROM ZZUSQL WHERE USQL_CODE = @p0", usql))
			{
				oZZQLite.SQL_TEXT = row[0].ToString();
				oZZQLite.ORDER_BY = row[1].ToString();
			}
		}
	}

	/// <summary>
	/// A query "SELECT T.C, ... FROM ..." with the where clauses added to it; its values wait as
	/// parameters on Trans for the QueryRows that runs SQLStatement.
	/// </summary>
	public class ZZQLite
	{
		public StreamContext Trans;
		public string SQL_TEXT = "";
		public string ORDER_BY = "";
		public int Restrict = 0;
		public string SQLStatement = "";
		private CriteriaRetrieve _Criteria = new CriteriaRetrieve(null);

		/// <summary>
		/// The select list, in its order.
		/// </summary>
		public List<AttributeMapping> AttributeMappings
		{
			get
			{
				List<AttributeMapping> mappings = new List<AttributeMapping>();
				foreach (string column in SQL_TEXT.Substring(6, SQL_TEXT.ToUpper().IndexOf(" FROM ") - 6).Split(','))
				{
					string[] names = column.Trim().Split('.');
					AttributeMapping mapping = new AttributeMapping();
					mapping.TableName = names[0];
					mapping.ColumnName = names[1];
					mappings.Add(mapping);
				}
				return mappings;
			}
		}

		/// <summary>
		/// The column contains the value; with kind ZZLOOKUP_ANY_COLUMN the column is a ';' list
		/// and any of them may contain it. An empty column or value adds nothing.
		/// </summary>
		public void AddXWhereClause(string kind, string column, string value)
		{
			if (value == "")
			{
				return;
			}
			if (kind == "ZZLOOKUP_ANY_COLUMN")
			{
				foreach (string name in column.Split(';'))
				{
					_Criteria.NewCondition().NewCondition().Expression(name, value);
				}
			}
			else
			{
				_Criteria.NewCondition().Expression(column, value);
			}
		}

		public void Make()
		{
			_Criteria.Top = Restrict;
			if (ORDER_BY != "")
			{
				_Criteria.OrderBy(ORDER_BY, true);
			}
			SQLStatement = SQL_TEXT + _Criteria.Clause(Trans.Parameters);
		}
	}

	/// <summary>
	/// PK_COLUMN_BIT: whether a column is in its table's primary key.
	/// </summary>
	public class ZZCOLUMN : BLogic
	{
		public bool PK_COLUMN_BIT = false;

		public void getDefault(string table, string column)
		{
			PK_COLUMN_BIT = Trans.KeyColumns(table).Contains(column.ToUpper());
		}
	}
}
