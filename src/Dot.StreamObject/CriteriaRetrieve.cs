using System;
using System.Collections.Generic;

namespace Dot.StreamObject
{
	/// <summary>
	/// What RetrieveEntitys reads: the entity type, its root condition, the order and Top (0 = no
	/// limit).
	/// </summary>
	public class CriteriaRetrieve
	{
		internal Type EntityType;
		private Condition _Condition = new Condition();
		private List<string> _OrderBy = new List<string>();
		public int Top = 0;

		public CriteriaRetrieve(Type EntityType)
		{
			this.EntityType = EntityType;
		}

		public Condition NewCondition()
		{
			return _Condition;
		}

		public void OrderBy(string column, bool ascending)
		{
			_OrderBy.Add(column + (ascending ? " ASC" : " DESC"));
		}

		/// <summary>
		/// The WHERE, ORDER BY and LIMIT clauses; the values go into the list as @p parameters.
		/// </summary>
		internal string Clause(List<object> values)
		{
			string where = _Condition.Clause(values);
			string clause = where == "" ? "" : " WHERE " + where;
			if (_OrderBy.Count > 0)
			{
				clause += " ORDER BY " + string.Join(", ", _OrderBy);
			}
			return Top > 0 ? clause + " LIMIT " + Top : clause;
		}
	}

	/// <summary>
	/// Terms of one condition are ANDed; its nested conditions are ORed with each other, and that
	/// group is ANDed with the terms. An empty nested condition is dropped.
	/// </summary>
	public class Condition
	{
		private List<string> _Terms = new List<string>();
		private List<object> _Values = new List<object>();
		private List<Condition> _Conditions = new List<Condition>();

		public void Equals(string column, object value)
		{
			Add(column + " = {0}", value);
		}

		public void GreaterThan(string column, object value)
		{
			Add(column + " > {0}", value);
		}

		public void LessThan(string column, object value)
		{
			Add(column + " < {0}", value);
		}

		/// <summary>
		/// The column's text contains the data, ignoring case; an empty column adds nothing.
		/// </summary>
		public void Expression(string column, string data)
		{
			if (column != "")
			{
				Add("strpos(lower(CAST(" + column + " AS TEXT)), lower({0})) > 0", data);
			}
		}

		public Condition NewCondition()
		{
			Condition condition = new Condition();
			_Conditions.Add(condition);
			return condition;
		}

		private void Add(string term, object value)
		{
			_Terms.Add(term);
			_Values.Add(value);
		}

		internal string Clause(List<object> values)
		{
			List<string> terms = new List<string>();
			for (int i = 0; i < _Terms.Count; i++)
			{
				terms.Add(string.Format(_Terms[i], "@p" + values.Count));
				values.Add(_Values[i]);
			}
			List<string> ors = new List<string>();
			foreach (Condition condition in _Conditions)
			{
				string clause = condition.Clause(values);
				if (clause != "")
				{
					ors.Add(clause);
				}
			}
			if (ors.Count > 0)
			{
				terms.Add("(" + string.Join(" OR ", ors) + ")");
			}
			return terms.Count == 0 ? "" : "(" + string.Join(" AND ", terms) + ")";
		}
	}
}
