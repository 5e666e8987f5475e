using System;
using System.Configuration;
using System.Data.Common;

namespace CWOutlookShare
{
	/// <summary>
	/// Runs SQL on the shared database named by the "CWOutlookShare" entry of App.config.
	/// </summary>
	public class OLEDBAccess
	{
		private static DbConnection OpenConnection()
		{
			ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["CWOutlookShare"];
			DbConnection conn = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
			conn.ConnectionString = settings.ConnectionString;
			conn.Open();
			return conn;
		}

		/// <summary>
		/// The first column of the first row as text; null when there is no row or the value is NULL.
		/// </summary>
		public static string GetSingleString(string strSQL)
		{
			using(DbConnection conn = OpenConnection())
			using(DbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = strSQL;
				object objValue = cmd.ExecuteScalar();
				return (objValue == null || objValue is DBNull) ? null : objValue.ToString();
			}
		}

		/// <summary>
		/// The first column of the first row as a number; 0 when there is no row or the value is NULL.
		/// </summary>
		public static int GetSingleInt(string strSQL)
		{
			string strValue = GetSingleString(strSQL);
			return strValue == null ? 0 : int.Parse(strValue);
		}

		/// <summary>
		/// Runs a statement and returns the number of rows it affected.
		/// </summary>
		public static int ExecuteQuery(string strSQL)
		{
			using(DbConnection conn = OpenConnection())
			using(DbCommand cmd = conn.CreateCommand())
			{
				cmd.CommandText = strSQL;
				return cmd.ExecuteNonQuery();
			}
		}
	}
}
