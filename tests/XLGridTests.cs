/*
 * Writes an NPOI-built .xls to a temporary file and checks what XLGrid.LoadWorkbook should return:
 * per sheet, a Packet with the brace-marked header names, trimmed, under "Name" and the rows under
 * "Data"; a missing file should throw naming its path.
 */
#region Using directives

using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

#endregion

namespace Library.Tests {
	public class XLGridTests {
		/// <summary>
		/// A null entry creates no cell, so the row reads as blank there.
		/// </summary>
		private static IRow Row(ISheet S, int iRow, params string[] aValues) {
			IRow R=S.CreateRow(iRow);
			for(int J=0;J<aValues.Length;J++) if (aValues[J]!=null) R.CreateCell(J).SetCellValue(aValues[J]);
			return R;
		}

		[Fact]
		public void LoadWorkbookReturnsMarkedColumnsAndRows() {
			HSSFWorkbook W=new HSSFWorkbook();
			ISheet S=W.CreateSheet("Price list");
			Row(S,0,"{Item}","Note","{ Price }");
			Row(S,1,"Tea","hot").CreateCell(2).SetCellValue(1.5);
			// Row 2 is empty and row 3 fills only the unmarked Note column, so the test expects
			// Cake as the second Data entry.
			Row(S,2);
			Row(S,3,null,"only a note");
			Row(S,4,"Cake");
			S=W.CreateSheet("Notes");
			Row(S,0,"Item","{");
			Row(S,1,"Pen","blue");
			string fname=Path.GetTempFileName();
			try {
				using(FileStream fs=File.Create(fname)) W.Write(fs);
				Packet P=XLGrid.LoadWorkbook(fname);
				Assert.Null(P["Notes"]);
				Packet PRows=(Packet)P["Price list"];
				Assert.Equal("Item",PRows["Name",0]);
				Assert.Equal("Price",PRows["Name",1]);
				Assert.Null(PRows["Name",2]);
				Packet PCols=(Packet)PRows["Data",0];
				Assert.Equal("Tea",PCols["Item"]);
				Assert.Equal(1.5,PCols["Price"]);
				Assert.Null(PCols["Note"]);
				PCols=(Packet)PRows["Data",1];
				Assert.Equal("Cake",PCols["Item"]);
				Assert.Null(PCols["Price"]);
				Assert.Null(PRows["Data",2]);
			} finally {
				File.Delete(fname);
			}
		}

		[Fact]
		public void LoadWorkbookThrowsOnMissingFile() {
			string fname=Path.Combine(Path.GetTempPath(),Guid.NewGuid()+".xls");
			Exception E=Assert.Throws<Exception>(() => XLGrid.LoadWorkbook(fname));
			Assert.Contains(fname,E.Message);
		}
	}
}
