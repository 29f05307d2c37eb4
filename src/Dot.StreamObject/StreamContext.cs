using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using Npgsql;

namespace Dot.StreamObject
{
	/// <summary>
	/// The database named by connectionStrings[DbName]. When Writeable, one connection and its
	/// transaction are held until Commit, RollBack or Close, and a command after Commit starts a
	/// new transaction; otherwise each call opens and closes a pooled connection.
	/// </summary>
	public class StreamContext
	{
		private static Dictionary<string, List<string>> _Keys = new Dictionary<string, List<string>>();
		private string _ConnectionString;
		private NpgsqlConnection _Connection;
		private NpgsqlTransaction _Transaction;
		/// <summary>
		/// Values of the next QueryRows text, added by ZZQLite.
		/// </summary>
		internal List<object> Parameters = new List<object>();
		public bool Writeable = false;

		public StreamContext(string DbName)
		{
			_ConnectionString = ConfigurationManager.ConnectionStrings[DbName].ConnectionString;
		}

		public void Commit()
		{
			if (_Transaction != null)
			{
				_Transaction.Commit();
				_Transaction = null;
			}
		}

		public void RollBack()
		{
			if (_Transaction != null)
			{
				_Transaction.Rollback();
				_Transaction = null;
			}
		}

		public void Close()
		{
			RollBack();
			if (_Connection != null)
			{
				_Connection.Close();
				_Connection = null;
			}
		}

		/// <summary>
		/// Runs one statement with @p0, @p1... bound to values and returns its rows.
		/// </summary>
		internal List<object[]> Query(string sql, params object[] values)
		{
			NpgsqlConnection connection = _Connection;
			if (connection == null)
			{
				connection = new NpgsqlConnection(_ConnectionString);
				connection.Open();
				if (Writeable)
				{
					_Connection = connection;
				}
			}
			List<object[]> rows = new List<object[]>();
			try
			{
				if (Writeable && _Transaction == null)
				{
					_Transaction = connection.BeginTransaction();
				}
				using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, _Transaction))
				{
					for (int i = 0; i < values.Length; i++)
					{
						command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
					}
					using (NpgsqlDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							object[] row = new object[reader.FieldCount];
							reader.GetValues(row);
							rows.Add(row);
						}
					}
				}
			}
			finally
			{
				if (connection != _Connection)
				{
					connection.Close();
				}
			}
			return rows;
		}

		/// <summary>
		/// The table's PRIMARY KEY columns, upper case, from the database catalog.
		/// </summary>
		internal List<string> KeyColumns(string table)
		{
			lock (_Keys)
			{
				List<string> keys;
				if (!_Keys.TryGetValue(table, out keys))
				{
					keys = new List<string>();
					foreach (object[] row in Query("SELECT a.attname FROM pg_index i JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = ANY(i.indkey) WHERE i.indisprimary AND i.indrelid = to_regclass(@p0)", table.ToLower()))
					{
						keys.Add(row[0].ToString().ToUpper());
					}
					_Keys[table] = keys;
				}
				return keys;
			}
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
		{
			List<AttributeMapping> mappings = Mappings(criteria.EntityType);
			List<object> values = new List<object>();
			List<EntityObject> entitys = new List<EntityObject>();
			foreach (object[] row in Query(Select(mappings) + criteria.Clause(values), values.ToArray()))
			{
				EntityObject entity = (EntityObject)Activator.CreateInstance(criteria.EntityType);
				Fill(entity, mappings, row);
				entitys.Add(entity);
			}
			return entitys;
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
		{
			return RetrieveEntitys(criteria).ConvertAll(entity => (T)entity);
		}

		/// <summary>
		/// The first match, or null.
		/// </summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
		{
			List<EntityObject> entitys = RetrieveEntitys(criteria);
			return entitys.Count == 0 ? null : entitys[0];
		}

		/// <summary>
		/// Loads the row of the key values the object holds; Verified says whether it was found.
		/// </summary>
		public void RetrieveEntity(EntityObject entity)
		{
			List<AttributeMapping> mappings = Mappings(entity.GetType());
			List<object> values = new List<object>();
			List<object[]> rows = Query(Select(mappings) + " WHERE " + KeyClause(entity, mappings, values), values.ToArray());
			entity.Verified = false;
			if (rows.Count > 0)
			{
				Fill(entity, mappings, rows[0]);
			}
		}

		/// <summary>
		/// Inserts the object when it is not Verified, else updates its row by key.
		/// </summary>
		public void SaveChanges(EntityObject entity)
		{
			List<AttributeMapping> mappings = Mappings(entity.GetType());
			List<object> values = new List<object>();
			List<string> columns = new List<string>();
			List<string> parameters = new List<string>();
			List<string> sets = new List<string>();
			foreach (AttributeMapping mapping in mappings)
			{
				object value = mapping.Property.GetValue(entity, null);
				columns.Add(mapping.ColumnName);
				parameters.Add("@p" + values.Count);
				sets.Add(mapping.ColumnName + " = @p" + values.Count);
				values.Add(DateTime.MinValue.Equals(value) ? DBNull.Value : value);
			}
			string table = mappings[0].TableName;
			if (entity.Verified)
			{
				Query("UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE " + KeyClause(entity, mappings, values), values.ToArray());
			}
			else
			{
				Query("INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", parameters) + ")", values.ToArray());
			}
			entity.Verified = true;
		}

		public void DeleteEntity(EntityObject entity)
		{
			List<AttributeMapping> mappings = Mappings(entity.GetType());
			List<object> values = new List<object>();
			Query("DELETE FROM " + mappings[0].TableName + " WHERE " + KeyClause(entity, mappings, values), values.ToArray());
		}

		private static List<AttributeMapping> Mappings(Type type)
		{
			List<AttributeMapping> mappings = new List<AttributeMapping>();
			foreach (PropertyInfo property in type.GetProperties())
			{
				AttributeMapping mapping = (AttributeMapping)Attribute.GetCustomAttribute(property, typeof(AttributeMapping));
				if (mapping != null)
				{
					mapping.Property = property;
					mappings.Add(mapping);
				}
			}
			return mappings;
		}

		private static string Select(List<AttributeMapping> mappings)
		{
			return "SELECT " + string.Join(", ", mappings.ConvertAll(mapping => mapping.ColumnName)) + " FROM " + mappings[0].TableName;
		}

		private string KeyClause(EntityObject entity, List<AttributeMapping> mappings, List<object> values)
		{
			List<string> terms = new List<string>();
			List<string> keys = KeyColumns(mappings[0].TableName);
			foreach (AttributeMapping mapping in mappings)
			{
				if (keys.Contains(mapping.ColumnName.ToUpper()))
				{
					terms.Add(mapping.ColumnName + " = @p" + values.Count);
					values.Add(mapping.Property.GetValue(entity, null));
				}
			}
			return string.Join(" AND ", terms);
		}

		/// <summary>
		/// Copies a row read by Select into the object; a DBNull reads as "", 0 or MinValue.
		/// </summary>
		private static void Fill(EntityObject entity, List<AttributeMapping> mappings, object[] row)
		{
			for (int i = 0; i < mappings.Count; i++)
			{
				Type type = mappings[i].Property.PropertyType;
				object value = row[i];
				if (value == DBNull.Value)
				{
					value = type == typeof(string) ? "" : Activator.CreateInstance(type);
				}
				mappings[i].Property.SetValue(entity, Convert.ChangeType(value, type), null);
			}
			entity.Verified = true;
		}
	}

	/// <summary>
	/// Reads the rows of CommandText, at most Top of them, with the values that ZZQLite left on
	/// the shared StreamContext.
	/// </summary>
	public class QueryRows
	{
		private StreamContext _Trans;
		private List<object[]> _Rows = new List<object[]>();
		private int _Position = 0;
		public string CommandText = "";
		public int Top = 0;

		public QueryRows(StreamContext Trans)
		{
			_Trans = Trans;
		}

		public void Open()
		{
			_Rows = _Trans.Query(CommandText, _Trans.Parameters.ToArray());
			_Trans.Parameters.Clear();
			if (Top > 0 && _Rows.Count > Top)
			{
				_Rows.RemoveRange(Top, _Rows.Count - Top);
			}
			_Position = 0;
		}

		public bool EOF
		{
			get{return _Position >= _Rows.Count;}
		}

		public object this[int index]
		{
			get{return _Rows[_Position][index];}
		}

		public void MoveNext()
		{
			_Position++;
		}

		public void Close()
		{
			_Rows.Clear();
		}
	}
}
