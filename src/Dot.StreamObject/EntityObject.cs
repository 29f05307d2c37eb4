using System;
using System.Reflection;

namespace Dot.StreamObject
{
	/// <summary>
	/// Base of every entity: its columns are the properties that carry an AttributeMapping.
	/// </summary>
	public class EntityObject
	{
		/// <summary>
		/// True once the object holds a row read from or written to its table.
		/// </summary>
		public bool Verified = false;
	}

	/// <summary>
	/// Maps a property to TABLE.COLUMN; Name is that select-list name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		public string TableName = "";
		public string ColumnName = "";
		internal PropertyInfo Property;
		public string Name
		{
			get{return TableName + "." + ColumnName;}
		}
	}
}
