using System;

namespace Ukaz_Net_v2
{
	/// <summary>
	/// A classifier from the classificators table: its tree lives in TableName (ID, Name, ClId,
	/// parentid), and SQLQuery is a WHERE template in which @Field and @CId are replaced.
	/// </summary>
	public class ClassifInfo
	{
		public int Id;
		public string Name;
		public string TableName;
		public string SQLQuery;

		public ClassifInfo(int Id, string Name, string TableName, string SQLQuery)
		{
			this.Id = Id;
			this.Name = Name;
			this.TableName = TableName;
			this.SQLQuery = SQLQuery;
		}
	}
}
