// Stand-in for System.Data.OleDb and the Jet provider's Excel 8.0 driver, which run on Windows only.
// It reads the .xls workbook through ExcelDataReader, with the first row of each sheet as its header.
#region Using directives

using System.Collections;
using System.Data.Common;
using System.IO;
using System.Text;
using ExcelDataReader;

#endregion

namespace System.Data.OleDb {
	public class OleDbConnectionStringBuilder : DbConnectionStringBuilder {
		public string Provider { set { this["Provider"]=value; } }
		public string DataSource { set { this["Data Source"]=value; } }
	}

	public static class OleDbSchemaGuid {
		public static readonly Guid Tables=Guid.NewGuid();
	}

	public class OleDbConnection {
		private string sConn;
		internal Hashtable hSheets;

		public OleDbConnection(string sConn) {
			this.sConn=sConn;
		}

		public void Open() {
			OleDbConnectionStringBuilder csb=new OleDbConnectionStringBuilder();
			csb.ConnectionString=sConn;
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			hSheets=new Hashtable();
			using(FileStream fs=File.OpenRead((string)csb["Data Source"]))
			using(IExcelDataReader R=ExcelReaderFactory.CreateBinaryReader(fs)) {
				do {
					ArrayList aRows=new ArrayList();
					while(R.Read()) {
						object[] aRow=new object[R.FieldCount];
						for(int J=0;J<aRow.Length;J++) aRow[J]=R.GetValue(J);
						aRows.Add(aRow);
					}
					hSheets[R.Name]=aRows;
				} while(R.NextResult());
			}
		}

		public void Close() {
			hSheets=null;
		}

		// One row a worksheet: its name followed by "$", quoted if it has a space, of type "TABLE".
		public DataTable GetOleDbSchemaTable(Guid gSchema, object[] aRestrictions) {
			DataTable T=new DataTable();
			T.Columns.Add("TABLE_NAME");
			T.Columns.Add("TABLE_TYPE");
			foreach(string sName in hSheets.Keys) T.Rows.Add(sName.Contains(" ") ? "'"+sName+"$'" : sName+"$","TABLE");
			return T;
		}
	}

	public class OleDbCommand {
		internal ArrayList aRows;

		// XLGrid's SQL is "SELECT * FROM `Sheet$`": it reads that sheet.
		public OleDbCommand(string sSQL, OleDbConnection dbCon) {
			string sTable=sSQL.Split('`')[1].Trim('\'');
			aRows=(ArrayList)dbCon.hSheets[sTable.Substring(0,sTable.Length-1)];
		}

		public OleDbDataReader ExecuteReader() {
			return new OleDbDataReader(aRows);
		}
	}

	public class OleDbDataAdapter {
		private OleDbCommand dbCmd;

		public OleDbDataAdapter(OleDbCommand dbCmd) {
			this.dbCmd=dbCmd;
		}

		// A column per column, named by its header cell; a blank one is F1, F2, ... by position.
		public void FillSchema(DataTable dbSchema, SchemaType eType) {
			ArrayList aRows=dbCmd.aRows;
			if (aRows.Count==0) return;
			object[] aHeader=(object[])aRows[0];
			for(int J=0;J<aHeader.Length;J++) {
				string sName=Convert.ToString(aHeader[J]);
				dbSchema.Columns.Add(sName.Length>0 ? sName : "F"+(J+1));
			}
		}
	}

	// Reads the rows after the header row; an empty cell is DBNull.Value.
	public class OleDbDataReader {
		private ArrayList aRows;
		private int iRow=0;

		internal OleDbDataReader(ArrayList aRows) {
			this.aRows=aRows;
		}

		public bool Read() {
			return ++iRow<aRows.Count;
		}

		public object this[int iColumn] {
			get { return ((object[])aRows[iRow])[iColumn] ?? DBNull.Value; }
		}

		public void Close() {
			aRows=null;
		}
	}
}
