#region Using directives

using System;
using Library;

#endregion

namespace Example {
	public class Program {
		// Prints the rows of sheet args[1] of workbook args[0] as name=value pairs, one row a line.
		public static void Main(string[] args) {
			Packet P=XLGrid.LoadWorkbook(args[0]);
			Packet PRows=(Packet)P[args[1]];
			if (PRows==null) {
				Console.WriteLine("Sheet \""+args[1]+"\" has no columns marked {Name}");
				return;
			}
			for(int iRow=0;PRows["Data",iRow]!=null;iRow++) {
				Packet PCols=(Packet)PRows["Data",iRow];
				string sLine=String.Empty;
				for(int J=0;PRows["Name",J]!=null;J++) {
					string sName=(string)PRows["Name",J];
					if (PCols[sName]!=null) sLine+=(sLine.Length>0 ? " " : "")+sName+"="+PCols[sName];
				}
				Console.WriteLine(sLine);
			}
		}
	}
}
