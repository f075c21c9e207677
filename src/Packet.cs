/*
 * Keeps named single values and named lists of values in two separate Hashtables, trimming every
 * name first, so " Price " and "Price" share an entry; a name never set reads null.
 */
#region Using directives

using System.Collections;

#endregion

namespace Library {
	public class Packet {
		private Hashtable hValues=new Hashtable();
		private Hashtable hLists=new Hashtable();

		public static string NameNormal(string sName) {
			return sName.Trim();
		}

		public object this[string sName] {
			get { return hValues[NameNormal(sName)]; }
			set { hValues[NameNormal(sName)]=value; }
		}

		// Indexed entries, such as "Name",0.. and "Data",0..; past the last one reads null.
		public object this[string sName, int iIndex] {
			get {
				ArrayList aList=(ArrayList)hLists[NameNormal(sName)];
				if (aList==null || iIndex>=aList.Count) return null;
				return aList[iIndex];
			}
			set {
				string sKey=NameNormal(sName);
				ArrayList aList=(ArrayList)hLists[sKey];
				if (aList==null) hLists[sKey]=aList=new ArrayList();
				while(aList.Count<=iIndex) aList.Add(null);
				aList[iIndex]=value;
			}
		}
	}
}
