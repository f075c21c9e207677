/*
 * Reads an Excel workbook through the Jet OLE DB provider into a Packet keyed by sheet or
 * named-range name. A first connection lists the workbook's tables, and a second reads each one,
 * keeping only columns whose header is wrapped in braces. Column names go under "Name" and each
 * non-empty row under "Data". Tables without such a header are skipped, and a missing file throws.
 */
#region Using directives

using System;
using System.Runtime;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;

#endregion

namespace Library {
	public class XLGrid {
		/// <summary>
		/// Returns an empty Packet when no table has a braced header.
		/// </summary>
		public static Packet LoadWorkbook(string fname) {
			Packet P =new Packet();
			if (File.Exists(fname)) {
				// build connection string
				OleDbConnectionStringBuilder csb=new OleDbConnectionStringBuilder();
				csb.Provider="Microsoft.Jet.OLEDB.4.0";
				csb.DataSource=fname;
				// Excel 8.0 selects the binary .xls workbook format.
				csb["Extended Properties"]="Excel 8.0";
				string strConn=csb.ConnectionString;
				// retrieve data
				OleDbConnection aConnection=new OleDbConnection(strConn);
				aConnection.Open();
				try {
					//returns the sheet & named range names from the excel file
					DataTable OleDbSchemaTable=aConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null,null,null,"TABLE" });
					ArrayList aList=new ArrayList();
					int iColumn_TABLE_TYPE=0;
					int iColumn_TABLE_NAME=0;
					for(int I=0;I<OleDbSchemaTable.Columns.Count;I++) {
						switch(OleDbSchemaTable.Columns[I].ColumnName) {
							case "TABLE_TYPE":
								iColumn_TABLE_TYPE=I;
								break;
							case "TABLE_NAME":
								iColumn_TABLE_NAME=I;
								break;
						}
					}
					for(int I=0;I<OleDbSchemaTable.Rows.Count;I++) {
						if (OleDbSchemaTable.Rows[I].ItemArray[iColumn_TABLE_TYPE].ToString()=="TABLE") {
							aList.Add(OleDbSchemaTable.Rows[I].ItemArray[iColumn_TABLE_NAME].ToString());
						}
					}
					OleDbConnection dbCon = new OleDbConnection(strConn);
					dbCon.Open();
					try {
						for(int iTables=aList.Count, I=0;I<iTables;I++) {
							// Backticks quote names such as "'My Data$'" that hold spaces or
							// symbols.
							string sSQL = "SELECT * FROM `"+aList[I]+"`";
							OleDbCommand dbCmd = new OleDbCommand(sSQL,dbCon);
							OleDbDataAdapter dbAdap = new OleDbDataAdapter(dbCmd);
							DataTable dbSchema = new DataTable((string)aList[I]);
							// FillSchema reads only the column headers, so braced names are known
							// before any row is fetched.
							dbAdap.FillSchema(dbSchema,SchemaType.Source);
							int iColumns=dbSchema.Columns.Count;
							string[] Col=new string[iColumns];
							for(int J=0;J<iColumns;J++) Col[J]=String.Empty;
							bool fNamed=false;
							for(int J=0;J<iColumns;J++) {
								string sValue=dbSchema.Columns[J].ColumnName;
								int iLen=sValue.Length;
								if (iLen>0) {
									iLen--;
									// Example: "{Price}" has length 7, iLen becomes 6, and
									// Substring(1,5) yields "Price" before normalising.
									if (sValue[0]=='{' && sValue[iLen]=='}') {
										Col[J]=Packet.NameNormal(sValue.Substring(1,iLen-1));
										fNamed=true;
									}
								}
							}
							if (fNamed) {
								Packet PRows=new Packet();
								int iPRows=0;
								// Names get consecutive indexes 0, 1, ..., skipping columns
								// without braces.
								for(int J=0;J<iColumns;J++) if (Col[J].Length>0) {
									PRows["Name",iPRows]=Col[J];
									iPRows++;
								}
								int iRow=0;
								OleDbDataReader RR=dbCmd.ExecuteReader();
								try {
									while(RR.Read()) {
										Packet PCols=new Packet();
										bool fContent=false;
										for(int J=0;J<iColumns;J++) if (Col[J].Length>0) {
											object oValue=RR[J];
											// DBNull cells count as missing, so they neither set a
											// key nor mark the row as having content.
											if (oValue is System.DBNull) oValue=null;
											if (oValue!=null) {
												PCols[Col[J]]=oValue;
												fContent=true;
											}
										}
										// Rows with no value in any braced column are dropped,
										// keeping "Data" indexes consecutive.
										if (fContent) {
											PRows["Data",iRow]=PCols;
											iRow++;
										}
									}
								} finally {
									RR.Close();
								}
								// Example: "'My Data$'" becomes "My Data$", then "My Data" after
								// the "$" is removed.
								string sName=((string)aList[I]).Trim('\'');
								// The provider names sheet "Data" as "Data$", or "'My Data$'"
								// when quoted; a named range has no "$".
								if (sName.EndsWith("$")) sName=sName.Substring(0,sName.Length-1);
								P[Packet.NameNormal(sName)]=PRows;
							}
						}
					} finally {
						dbCon.Close();
					}
				} finally {
					aConnection.Close();
				}
			} else {
                throw new Exception("Library.XLGrid - File \""+fname+"\" not found");
			}
			return P;
		}
	}
}
